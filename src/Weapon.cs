/*
 * Applies damage when an attacking weapon touches a Stats holder other than its own, through
 * either a trigger or a collision, and shows the amount as floating text. Blocking targets lose
 * stamina and other targets lose health. A player weapon hitting a target not marked badGuy raises
 * the Player's offense count.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {
    public bool playerWeapon;
    public bool attacking;
    public float damage;
    Stats holderStats;

    void Start() {
        holderStats = GetComponentInParent<Stats>();
        // Damage below 1 is raised to 1, so 0.3 becomes 1.
        if (damage < 1) {
            damage = 1;
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        Stats otherStats = other.GetComponent<Stats>();
        Color textColor = Color.white;

        if (attacking && otherStats && otherStats != holderStats) {
            if (playerWeapon && !otherStats.badGuy) {
                FindObjectOfType<Player>().offense++;
            }
            if (otherStats.blocking) {
                // A block holds only if stamina covers the full hit; with damage 5 and stamina 3,
                // health takes all 5 and stamina is untouched.
                if (otherStats.stamina >= damage) {
                    otherStats.stamina -= damage;
                    textColor = new Color(0.4157f, 0.45098f, 0.207843f, 1f);
                } else {
                    otherStats.health -= damage;
                    textColor = new Color(0.56f, 0.0863f, 0.1765f, 1f);
                }
            }else {
                otherStats.health -= damage;
                textColor = new Color(0.56f, 0.0863f, 0.1765f, 1f);
            }
            FloatingTextController.CreateFloatingText(damage.ToString(), new Vector3(other.transform.position.x, other.transform.position.y + .25f, other.transform.position.z), textColor);
        }
    }

    void OnCollisionEnter2D(Collision2D other) {
        Stats otherStats = other.transform.GetComponent<Stats>();
        Debug.Log(other);
        if (attacking && otherStats && otherStats != holderStats) {
            if (playerWeapon && !otherStats.badGuy) {
                FindObjectOfType<Player>().offense++;
            }
            // Unlike the trigger path, a blocking target here always pays in stamina, whatever its
            // current stamina.
            if (otherStats.blocking) {
                otherStats.stamina -= damage;
            } else {
                otherStats.health -= damage;
            }
            Color textColor = Color.white;
            if (otherStats.blocking) {
                textColor = new Color(0.4157f, 0.45098f, 0.207843f, 1f);
            } else {
                textColor = new Color(0.56f, 0.0863f, 0.1765f, 1f);
            }
            FloatingTextController.CreateFloatingText(damage.ToString(), new Vector3(other.transform.position.x, other.transform.position.y + .25f, other.transform.position.z), textColor);
        }
    }
}
