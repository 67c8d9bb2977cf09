/*
 * Drives a knight that guards a post and fights badGuy characters. KnightTrigger supplies target
 * and sets attacking. Update turns the target into a direction vector, turns the sprite to face it
 * and fires the Attack trigger on a cooldown. FixedUpdate trims that direction near the target,
 * drives the Walking animation and sets the Rigidbody2D velocity. When target becomes null,
 * attacking is cleared and myPlace becomes the target, so the knight walks home, while
 * SetWeaponActive switches the child Weapon's attacking flag.
 */
using UnityEngine;

public class KnightAi : MonoBehaviour
{
    public float speed;

    /// <summary>
    /// Seconds between attacks; added to Time.time to form attackStamp.
    /// </summary>
    public float attackRate;
    /// <summary>
    /// Horizontal gap the knight keeps from its target while fighting, and the reach used to start
    /// an attack.
    /// </summary>
    public float attackRange;

    /// <summary>
    /// Guard post the knight returns to whenever target is null.
    /// </summary>
    public Transform myPlace;
    public Transform target;
    public bool walking;

    private Vector2 direction; //Dirección donde se mueve.

    private Vector2 normalizedDirection; //Dirección procesada..

    /// <summary>
    /// Time.time after which the next attack may start.
    /// </summary>
    private float attackStamp;

    private Rigidbody2D myRb;
    private Animator myAnimator;

    private Weapon myWeapon;
    public bool attacking;

    private Stats myStats;

    void Start()
    {
        myRb = GetComponent<Rigidbody2D>();
        myAnimator = GetComponent<Animator>();
        myWeapon = GetComponentInChildren<Weapon>();
        myStats = GetComponent<Stats>();

        walking = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Dead knights skip all steering, and FixedUpdate also zeroes their velocity.
        if (!myStats.dead)
        {
            if(target == null)
            {
                // A destroyed or cleared target ends the fight, so the knight drops attack mode
                // and heads back to its post.
                attacking = false;
                target = myPlace;
            }

            if (target) //Si este persigue a un personaje...
            {
                if (attacking)
                {
                    // While fighting, aim at a point attackRange beside the target on the knight's
                    // own side so it stands off instead of overlapping. Example: knight x 5,
                    // target x 2 and attackRange 1 give an aim x of 3 and a direction.x of -2.
                    if (transform.position.x > target.position.x)
                    {
                        direction = new Vector2(target.transform.position.x + attackRange - transform.position.x, target.transform.position.y - transform.position.y);
                    }
                    else if (attacking)
                    {
                        direction = new Vector2(target.transform.position.x - attackRange - transform.position.x, target.transform.position.y - transform.position.y);
                    }
                }
                else if(!attacking)
                {
                    // Outside a fight, head straight for the target, which after the fallback
                    // above is the post.
                    direction = new Vector2(target.transform.position.x - transform.position.x, target.transform.position.y - transform.position.y);
                }


                //Dirección para acercarme..

                if (target.transform.position.x > transform.position.x + 0.01)
                {
                    // The sprite turns only when the target is more than 0.01 to one side, so it
                    // does not flicker when the target is almost directly above or below.
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else if (target.transform.position.x < transform.position.x - 0.01)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }

                // The distance is measured on all axes, with a 0.05 margin beyond attackRange, and
                // the cooldown and attack mode must also allow it.
                if ((transform.position - target.transform.position).magnitude < attackRange +  0.05f && attackStamp < Time.time && attacking)
                {
                    attackStamp = Time.time + attackRate;
                    myAnimator.SetTrigger("Attack");
                }
            }
            else //De lo contrario
            {
                // Reached only when both target and myPlace are unset.
                if(walking)
                    myAnimator.SetBool("Walking", false);
            }

            normalizedDirection = direction.normalized; //Normalizo esa dirección para obtener solo puntos entre 0 y 1 en x e y.
        }
    }

    void FixedUpdate()
    {
        if (!myStats.dead)
        {
            // In attack mode, horizontal motion stops once the knight is between the target and
            // its standoff point. With target x 2 and attackRange 1, a knight at x 2.6 stops
            // moving sideways.
            if (target && attacking)
            {
                if (transform.position.x > target.transform.position.x)
                {
                    if (transform.position.x < target.transform.position.x + attackRange)
                    {
                        normalizedDirection = new Vector2(0, normalizedDirection.y);
                    }
                }
                else if (transform.position.x < target.transform.position.x)
                {
                    if (transform.position.x > target.transform.position.x - attackRange)
                    {
                        normalizedDirection = new Vector2(0, normalizedDirection.y);
                    }
                }

                // Vertical motion stops only when the knight is above the target by less than
                // 0.05; from below it keeps closing in.
                if (transform.position.y > target.transform.position.y)
                {
                    if (transform.position.y < target.transform.position.y + 0.05f)
                    {
                        normalizedDirection = new Vector2(normalizedDirection.x, 0);
                    }
                }


                // Walking switches on a 0.1 threshold, and a magnitude of exactly 0.1 changes
                // neither state.
                if (direction.magnitude < 0.1f && walking)
                {
                    myAnimator.SetBool("Walking", false);
                    walking = false;
                }
                else if (direction.magnitude > 0.1f && !walking)
                {
                    myAnimator.SetBool("Walking", true);
                    walking = true;
                }

                if (direction.magnitude > 0.1f)
                {
                    // Velocity is written only while more than 0.1 away; otherwise it keeps its
                    // last value.
                    myRb.velocity = normalizedDirection * speed;
                }
            }
            else if (target && !attacking)
            {
                if (direction.magnitude < 0.1f && walking)
                {
                    myAnimator.SetBool("Walking", false);
                    walking = false;
                }
                else if (direction.magnitude > 0.1f && !walking)
                {
                    myAnimator.SetBool("Walking", true);
                    walking = true;
                }

                // Walking back, it stops within 0.1 of its post.
                if (direction.magnitude > 0.1f)
                {
                    myRb.velocity = normalizedDirection * speed;
                }
                else
                {
                    myRb.velocity = Vector2.zero;
                }
            }
        }
        else
        {
            // Dead knights are held still on every physics step.
            myRb.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// A positive f sets the weapon's attacking flag, a negative one clears it, and zero leaves it
    /// unchanged.
    /// </summary>
    public void SetWeaponActive(float f)
    {
        if(f > 0)
        {
            myWeapon.attacking = true;
        }
        else if(f < 0)
        {
            myWeapon.attacking = false;
        }
    }
}
