/*
 * Points the parent BasicAi at any non-badGuy Stats holder that enters this trigger, and each new
 * entry replaces the earlier target.
 */
using UnityEngine;

public class EnemyTrigger : MonoBehaviour
{
    private BasicAi myAi;

    void Start()
    {
        myAi = GetComponentInParent<BasicAi>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponentInParent<Stats>() && !other.GetComponentInParent<Stats>().badGuy)
        {
            myAi.target = other.transform;
        }
    }
}
