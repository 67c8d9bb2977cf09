/*
 * A BasicAi subclass with no members of its own, used as a separate component type.
 */
using UnityEngine;

public class Enemies : BasicAi
{

}
