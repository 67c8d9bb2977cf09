/*
 * Fires the Animator's Attack trigger repeatedly, at most once per attackRate seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class BlackSmith : MonoBehaviour {
	public float attackRate;
	private Animator myAnimator;
	private float attackStamp;

    void Start()
    {
        myAnimator = GetComponent<Animator>();
    }

    void Update()
    {
        if (attackStamp < Time.time)
        {
            myAnimator.SetTrigger("Attack");
            // With attackRate 1.5, a trigger at 3.0s schedules the next after 4.5s.
            attackStamp = Time.time + attackRate;
        }
    }
}
