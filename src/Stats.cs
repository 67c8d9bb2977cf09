/*
 * Holds a character's health, stamina and alignment and runs its death. While not dead, Update
 * pays goldPieces into SaveSystem and calls Death at zero health. It also regenerates stamina
 * unless blocking, and sets z to the feet's y.
 */
using UnityEngine;

public class Stats : MonoBehaviour {
    public float health;
    public float maxHealth;
    public float stamina;
    public float maxStamina;
    public float staminaRegen;
    public bool blocking;
    public int goldPieces;
    public bool badGuy;
    public int alignement;
    public Transform feet;
    public bool dead;
    public Animator myAnimator;
    public float staminaStamp;

    public virtual void Start() {
        myAnimator = GetComponent<Animator>();
        health = maxHealth;
        dead = false;
    }

    public virtual void Update() {
        if (!dead) {
            if (health <= 0) {
                FindObjectOfType<SaveSystem>().golds += goldPieces;
                Death();
            }
            if (!blocking) {
                // Stamina regenerates one point per staminaRegen seconds; at 0.5, stamina goes
                // from 7 to 10 in 1.5 s.
                if (staminaStamp < Time.time) {
                    if (stamina < maxStamina) {
                        stamina++;
                        staminaStamp = Time.time + staminaRegen;
                    }
                }
            }

            transform.position = new Vector3(transform.position.x, transform.position.y, feet.position.y);
        }
    }

    public virtual void Death() {
        // Setting dead stops Update from paying gold again before the object is destroyed a second
        // later.
        dead = true;
        myAnimator.SetTrigger("Death");
        Destroy(this.gameObject, 1f);
    }
}
