/*
 * Contact damage from a slime's hitbox, at most one hit per attackRate seconds.
 */
using UnityEngine;

public class SlimeAttack : MonoBehaviour
{
    public float attackRate;
    public float damage;

    private float stamp;

    private Slime mySlime;

    private void Start()
    {
        mySlime = GetComponentInParent<Slime>();
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        Color myColor = Color.white;
        if (stamp < Time.time && other.GetComponentInParent<Stats>())
        {
            // Any Stats contact after the cooldown ends the rush. A badGuy contact also ends it,
            // but takes no damage and does not restart the cooldown.
            mySlime.ReduceSpeed();

            Stats hisStats = other.GetComponentInParent<Stats>();
            if (!hisStats.badGuy)
            {
                // A block absorbs the hit with stamina only if enough stamina is left. With damage
                // 10, a blocker with stamina 8 loses 10 health.
                if (hisStats.blocking && hisStats.stamina >= damage)
                {
                    hisStats.stamina -= damage;
                    myColor = new Color(0.4157f, 0.45098f, 0.207843f, 1);
                }
                else
                {
                    hisStats.health -= damage;
                    myColor = new Color(0.56f, 0.0863f, 0.1765f, 1);
                }

                stamp = Time.time + attackRate;
                FloatingTextController.CreateFloatingText(damage.ToString(), new Vector3(other.transform.position.x, other.transform.position.y + 0.25f, other.transform.position.z), myColor);
            }
        }
    }
}
