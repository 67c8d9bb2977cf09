/*
 * Prepares FloatingTextController when the scene starts, so that popups can be created.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

    void Start()

    {
        FloatingTextController.Initialize();
    }
}
