/*
 * Enemy built on Stats that chases a target or wanders between random waypoints. Every hurlRate
 * seconds it rushes at hurlSpeed for one second. SlimeTrigger sets target. Update computes the
 * chase direction and facing. FixedUpdate trims that direction near the attack point and writes
 * velocity, or wanders when there is no target. SlimeAttack calls ReduceSpeed on contact, which
 * ends a rush early.
 */
using UnityEngine;

public class Slime : Stats
{
    public float speed;

    /// <summary>
    /// Normal speed; speed differs from it only during a rush.
    /// </summary>
    private float baseSpeed;

    public float attackRange;

    private Vector2 direction; //Dirección donde se mueve.

    private Vector2 normalizedDirection; //Dirección procesada..

    /// <summary>
    /// Wander destination, used only while target is null.
    /// </summary>
    private Vector2 waypoint;

    public Transform target;

    private Rigidbody2D myRb;

    public Transform goal;

    public float hurlRate;

    public float hurlSpeed;

    private float hurlStamp;

    // Use this for initialization
    public override void Start () {
        base.Start();

        myRb = GetComponent<Rigidbody2D>();
        baseSpeed = speed;

        // The first waypoint lies within 1 unit of the spawn point on each axis.
        waypoint = new Vector2(transform.position.x + Random.Range(-1f, 1f), transform.position.y + Random.Range(-1f, 1f));
        // Time.time counts from game start, so the first rush comes at hurlRate seconds of game
        // time, or on the first frame if the slime appears later.
        hurlStamp = hurlRate;
	}
	
	// Update is called once per frame
	public override void Update () {
        base.Update();

        if (!dead)
        {
            if(hurlStamp < Time.time)
            {
                HurlAttack();
                hurlStamp = Time.time + hurlRate;
            }


            // The chase direction is refreshed only at normal speed, so during a rush the slime
            // keeps its last heading and charges in a straight line.
            if (target && speed == baseSpeed) //Si este persigue a un personaje...
            {
                //Dirección para acercarme..

                if (transform.position.x > target.position.x)
                {
                    // Aim attackRange out on the target's side facing the slime. Example: slime x
                    // 4, target x 1 and attackRange 0.5 give an aim x of 1.5 and a direction.x of
                    // -2.5.
                    direction = new Vector2(target.transform.position.x + attackRange - transform.position.x, target.transform.position.y - transform.position.y);
                }
                else
                {
                    direction = new Vector2(target.transform.position.x - attackRange - transform.position.x, target.transform.position.y - transform.position.y);
                }


                if (target.transform.position.x > transform.position.x)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else if (target.transform.position.x < transform.position.x)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
            }

            normalizedDirection = direction.normalized; //Normalizo esa dirección para obtener solo puntos entre 0 y 1 en x e y.
        }
    }

    void FixedUpdate()
    {
        if (!dead)
        {
            if (target)
            {
                if (transform.position.x > target.transform.position.x)
                {
                    // Horizontal motion stops within 0.015 of the attack point on either side of
                    // the target.
                    if (transform.position.x > target.transform.position.x + attackRange - 0.015f && transform.position.x < target.transform.position.x + attackRange + 0.015f)
                    {
                        normalizedDirection = new Vector2(0, normalizedDirection.y);
                    }
                }
                else if (transform.position.x < target.transform.position.x)
                {
                    if (transform.position.x > target.transform.position.x - attackRange - 0.015f)
                    {
                        if (transform.position.x < target.transform.position.x - attackRange + 0.015f)
                        {
                            normalizedDirection = new Vector2(0, normalizedDirection.y);

                        }
                    }
                }


                if (transform.position.y > target.transform.position.y)
                {
                    // Vertical motion stops only when the slime is above the target by less than
                    // 0.05.
                    if (transform.position.y < target.transform.position.y + 0.05f)
                    {
                        normalizedDirection = new Vector2(normalizedDirection.x, 0);
                    }
                }

                myRb.velocity = normalizedDirection * speed;
            }
            else
            {
                Vector2 toWaypoint = new Vector2(waypoint.x - transform.position.x, waypoint.y - transform.position.y);
                // Within 0.6 of the waypoint a new one is picked, and velocity is not rewritten on
                // that step.
                if(toWaypoint.magnitude < 0.6f)
                {
                    if (goal)
                    {
                        // The integer Random.Range excludes its upper bound, so these offsets are
                        // only -1 or 0, unlike the float ranges elsewhere.
                        waypoint = new Vector2(goal.transform.position.x + Random.Range(-1, 1), goal.transform.position.y + Random.Range(-1, 1));
                    }
                    else
                    {
                        waypoint = new Vector2(transform.position.x + Random.Range(-1f, 1f), transform.position.y + Random.Range(-1f, 1f));
                    }
                }
                else
                {
                    direction = new Vector2(waypoint.x - transform.position.x, waypoint.y - transform.position.y);

                    normalizedDirection = direction.normalized;

                    if(normalizedDirection.x > 0)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    else if(normalizedDirection.x < 0)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }

                    myRb.velocity = normalizedDirection * speed;
                }
            }
        }
        else
        {
            myRb.velocity = Vector2.zero;
        }
    }

    private void HurlAttack()
    {
        myAnimator.SetBool("Rushing", true);
        speed = hurlSpeed;
        // ReduceSpeed restores baseSpeed after 1 second unless SlimeAttack calls it sooner.
        Invoke("ReduceSpeed", 1f);
    } 

    public void ReduceSpeed()
    {
        myAnimator.SetBool("Rushing", false);
        speed = baseSpeed;
    }
}
