/*
 * Points the parent Slime at any non-badGuy Stats holder that enters this trigger, replacing any
 * earlier target.
 */
using UnityEngine;

public class SlimeTrigger : MonoBehaviour
{
    private Slime myAi;

    void Start()
    {
        myAi = GetComponentInParent<Slime>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.GetComponentInParent<Stats>() && !other.GetComponentInParent<Stats>().badGuy)
        {
            myAi.target = other.transform;
        }
    }
}
