/*
 * Player character built on Stats: Update reads keys for weapon toggling, blocking and attacks,
 * and FixedUpdate moves the Rigidbody2D. movementAllowed gates movement; NPC dialogue clears it
 * through StopMoment and PlayerCanvas restores it. attackAllowed, a 5 stamina cost and attackStamp
 * gate attacks. Once Quest reports levelDone, input is ignored and the player is held still.
 * Raising offense past offenseLimit sets badGuy, which enemy and slime triggers ignore and
 * KnightTrigger targets.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : Stats
{
    public float speed;
    private float currentSpeed;

    public float attackSpeed;

    public bool movementAllowed;
    public bool attackAllowed;

    public GameObject weapon;

    /// <summary>
    /// The test is strictly greater, so offense equal to offenseLimit does not flag the player.
    /// </summary>
    public int offense;

    public int offenseLimit;

    private bool weaponOut;

    private Rigidbody2D myRB;
    private Weapon myWeapon;
    private Quest currentQuest;
    private float attackStamp;

    // Use this for initialization
    public override void Start ()
    {
        // Base Stats setup runs first; myAnimator comes from the base class.
        base.Start();

        myRB = GetComponent<Rigidbody2D>();

        currentQuest = FindObjectOfType<Quest>();
        myWeapon = GetComponentInChildren<Weapon>();

        movementAllowed = true;

        currentSpeed = speed;

        attackAllowed = true;

        // Flips the weapon from its scene state, so a weapon left active in the scene starts
        // hidden, and weaponOut mirrors the result.
        weapon.SetActive(!weapon.activeInHierarchy);
        weaponOut = weapon.activeInHierarchy;
    }
	
	// Update is called once per frame
	public override void Update ()
    {
        base.Update();
        if (!dead)
        {
            if (currentQuest && currentQuest.levelDone)
            {
                return;
            }

            // Re-enables attacks once the cooldown passes. Example: an attack at 10 s with
            // attackSpeed 0.5 allows the next one after 10.5 s.
            if (!attackAllowed && attackStamp < Time.time)
            {
                attackAllowed = true;
            }

            if(offense > offenseLimit)
            {
                badGuy = true;
            }

            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                weapon.SetActive(!weapon.activeInHierarchy);
                weaponOut = weapon.activeInHierarchy;
            }

            // Blocking needs the down arrow held with the weapon out, can begin only while attacks
            // are allowed, and halves speed. While it is held, the side arrows are not read.
            if (Input.GetKey(KeyCode.DownArrow) && weaponOut)
            {
                if (attackAllowed && !blocking)
                {
                    blocking = true;
                    myAnimator.SetBool("Blocking", true);
                    currentSpeed = speed / 2;
                }
            }
            else
            {
                if (blocking)
                {
                    blocking = false;
                    currentSpeed = speed;
                    myAnimator.SetBool("Blocking", false);
                }
                

                // With the weapon out, an arrow first turns the player that way, and a press while
                // already facing that way attacks.
                if (Input.GetKeyDown(KeyCode.LeftArrow) && weaponOut)
                {
                    if (transform.localScale != new Vector3(-1, 1, 1))
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    else
                    {
                        if (attackAllowed && stamina >= 5 && attackStamp < Time.time)
                        {
                            stamina -= 5;
                            myAnimator.SetTrigger("Attack");
                            attackAllowed = false;
                            attackStamp = Time.time + attackSpeed;
                        }
                    }
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow) && weaponOut)
                {
                    if (transform.localScale != new Vector3(1, 1, 1))
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    else
                    {
                        if (attackAllowed && stamina >= 5 && attackStamp < Time.time)
                        {
                            stamina -= 5;
                            myAnimator.SetTrigger("Attack");
                            attackAllowed = false;
                            attackStamp = Time.time + attackSpeed;
                        }
                    }
                }
            }
        }
    }

    private void FixedUpdate()
    {
        if (!dead)
        {
            if (currentQuest && currentQuest.levelDone)
            {
                StopMoment();
                return;
            }

            // For keys, the raw axes give -1, 0 or 1. Normalizing keeps diagonals at the same
            // speed, so (1,1) becomes about (0.71,0.71).
            float inputX = Input.GetAxisRaw("Horizontal");
            float inputY = Input.GetAxisRaw("Vertical");
            Vector2 direction = new Vector2(inputX, inputY);
            Vector2 normalizedDirection = direction.normalized;

            // With movement disallowed, velocity is not written here, so StopMoment zeroes it
            // itself.
            if (movementAllowed)
            {
                if(inputX > 0 && !weaponOut)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else if(inputX < 0 && !weaponOut)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }

                if(inputX != 0 || inputY != 0)
                {
                    myAnimator.SetBool("Walking", true);
                }
                else
                {
                    myAnimator.SetBool("Walking", false);
                }

                myRB.velocity = normalizedDirection * currentSpeed;
            }
        }
    }

    public void SetAttackAllowed(float f)
    {
        // Any positive value enables attacks and zero or negative disables them, unlike
        // KnightAi.SetWeaponActive, where zero does nothing.
        if(f > 0)
        {
            attackAllowed = true;
        }
        else
        {
            attackAllowed = false;
        }
    }

    public void SetWeaponAttacking(float f)
    {
        if(f > 0)
        {
            myWeapon.attacking = true;
        }
        else
        {
            myWeapon.attacking = false;
        }
    }

    /// <summary>
    /// Movement stays blocked until movementAllowed is set again, as PlayerCanvas.SetUnActive or
    /// closing the upgrade panel does.
    /// </summary>
    public void StopMoment()
    {
        myRB.velocity = Vector2.zero;
        movementAllowed = false;
        myAnimator.SetBool("Walking", false);
    }
}
