/*
 * Steers a 2D enemy. With a target, Update aims at a point attackRange to the target's side, faces
 * it, and fires the Attack trigger when in range and past the cooldown stamp. FixedUpdate then
 * zeroes any axis that is already close enough, toggles the Walking animator flag and writes the
 * Rigidbody2D velocity. Without a target, the enemy wanders to random waypoints, around goal if
 * one is set. A dead Stats freezes it in place.
 */
using UnityEngine;

public class BasicAi : MonoBehaviour {

    public float speed;
    Vector2 direction;
    public float attackRate;
    public float attackRange;
    private bool walking;
    public Transform target;
    private Rigidbody2D myRb;
    private Animator myAnimator;
    Vector2 normalizedDirection;
    public Transform goal;
    Vector2 waypoint;
    Weapon myWeapon;
    /// <summary>
    /// This is the earliest Time.time at which the next attack may trigger. It starts at 0, so the
    /// first attack in range fires at once.
    /// </summary>
    float attackStamp;
    Stats myStats;



    // Use this for initialization
    void Start ()
    {
        myRb = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
        myWeapon = GetComponentInChildren<Weapon>();
        myStats = GetComponent<Stats>();

        walking = false;
        // The first wander waypoint lies within ±1 unit of the spawn position on each axis.
        waypoint = new Vector2(transform.position.x + Random.Range(-1.0f, 1.0f), transform.position.y + Random.Range(-1.0f, 1.0f));
    }

    // Update is called once per frame
    private void Update()
    {
        if (!myStats.dead)
        {
            if (target)
            {

                // The aim point is on the side of the target where the enemy already is, offset by
                // attackRange. For example, with the enemy at x=5, the target at x=2 and a range
                // of 1, the x component is 2+1-5 = -2, so the enemy heads for x=3 rather than onto
                // the target.
                if (transform.position.x > target.position.x)
                {
                    direction = new Vector2(target.transform.position.x + attackRange - transform.position.x, target.transform.position.y - transform.position.y);

                }
                else
                {
                    direction = new Vector2(target.transform.position.x - attackRange - transform.position.x, target.transform.position.y - transform.position.y);
                }


                // The enemy turns to face the target, and equal x values leave the scale
                // unchanged.
                if (target.transform.position.x > transform.position.x)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    if (target.transform.position.x < transform.position.x)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                }
                // The distance here is full 3D distance, including y. The 0.05 margin lets the
                // attack fire at the stand-off distance (for example, 1.04 with a range of 1).
                // Setting the stamp then blocks further attacks for attackRate seconds.
                if ((transform.position - target.transform.position).magnitude < attackRange + 0.05f && attackStamp < Time.time)
                {
                    attackStamp = Time.time + attackRate;
                    myAnimator.SetTrigger("Attack");
                }
            }

            normalizedDirection = direction.normalized;
        }
    }

    void FixedUpdate()
    {
        if (!myStats.dead)
        {
            if (target)
            {
                // Horizontal motion is dropped while the enemy is inside the band between the
                // target's x and that x plus or minus attackRange on its own side.
                if (transform.position.x > target.transform.position.x)
                {
                    if (transform.position.x < target.transform.position.x + attackRange)
                    {
                        normalizedDirection = new Vector2(0, normalizedDirection.y);
                    }
                }
                else
                {
                    if (transform.position.x < target.transform.position.x)
                    {
                        if (transform.position.x > target.transform.position.x - attackRange)
                        {
                            normalizedDirection = new Vector2(0, normalizedDirection.y);
                        }
                    }
                }
                // Vertical motion is cut only when the enemy is above the target by less than
                // 0.05.
                if (transform.position.y > target.transform.position.y)
                {
                    if (transform.position.y < target.transform.position.y + 0.05f)
                    {
                        normalizedDirection = new Vector2(normalizedDirection.x, 0);
                    }
                }
                // The walking flag makes SetBool run only when the state changes, and a magnitude
                // of exactly 0.01 changes nothing.
                if (normalizedDirection.magnitude < 0.01 && walking)
                {
                    myAnimator.SetBool("Walking", false);
                    walking = false;
                }
                else
                {
                    if (normalizedDirection.magnitude > 0.01f && !walking)
                    {
                        myAnimator.SetBool("Walking", true);
                        walking = true;
                    }
                }
                // Velocity is set directly each physics step, so the enemy moves at speed units
                // per second whatever the distance.
                myRb.velocity = normalizedDirection * speed;

            }
            else
            {
                Vector2 toWaypoint = new Vector2(waypoint.x - transform.position.x, waypoint.y - transform.position.y);
                // Within 0.6 units a new waypoint is picked, and velocity keeps its previous value
                // for this step.
                if (toWaypoint.magnitude < 0.6f)
                {
                    if (goal)
                    {
                        // Random.Range with int arguments excludes the maximum and returns -3 to
                        // 2, so goal waypoints land on whole-unit offsets from the goal.
                        waypoint = new Vector2(goal.transform.position.x + Random.Range(-3, 3), goal.transform.position.y + Random.Range(-3, 3));
                    }
                    else
                    {
                        waypoint = new Vector2(transform.position.x + Random.Range(-1.0f, 1.0f), transform.position.y + Random.Range(-1.0f, 1.0f));
                    }
                }
                else
                {
                    direction = new Vector2(waypoint.x - transform.position.x, waypoint.y - transform.position.y);
                    normalizedDirection = direction.normalized;
                    if (normalizedDirection.x > 0)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        if (normalizedDirection.x < 0)
                        {
                            transform.localScale = new Vector3(-1, 1, 1);
                        }
                    }
                    myRb.velocity = normalizedDirection * speed;
                    if (!walking)
                    {
                        walking = true;
                        myAnimator.SetBool("Walking", true);
                    }
                }
            }
        }
        else
        {
            // A dead enemy has its velocity zeroed every physics step.
            myRb.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Any positive value turns the weapon on, and zero or a negative value turns it off.
    /// </summary>
    public void SetWeaponActive(float f)
    {
        if (f > 0)
        {
            myWeapon.attacking = true;
        }
        else
        {
            myWeapon.attacking = false;
        }
    }
       
}
