/*
 * Gives the parent KnightAi the first badGuy seen overlapping this trigger. While it is attacking,
 * other overlaps are ignored until its target is gone.
 */
using UnityEngine;

public class KnightTrigger : MonoBehaviour
{
    private KnightAi myAi;

    void Start()
    {
        myAi = GetComponentInParent<KnightAi>();
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.GetComponentInParent<Stats>() && other.GetComponentInParent<Stats>().badGuy && !myAi.attacking)
        {
            myAi.attacking = true;
            myAi.target = other.transform;
        }
    }
}
