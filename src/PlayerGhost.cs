/*
 * Moves an object from the same Horizontal and Vertical input as Player, with no stats, dialogue
 * or weapon gating. It turns to face its movement and drives the Walking animation.
 */
using UnityEngine;

public class PlayerGhost : MonoBehaviour
{
    private Animator myAnimator;
    private Rigidbody2D myRB;
    public float speed;
	// Use this for initialization
	void Start ()
    {
        myAnimator = GetComponent<Animator>();
        myRB = GetComponent<Rigidbody2D>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // Copying y into z gives lower objects a smaller z, placing them nearer a camera that
        // looks along +z.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.y);
    }

    private void FixedUpdate()
    {
        float inputX = Input.GetAxisRaw("Horizontal");
        float inputY = Input.GetAxisRaw("Vertical");
        Vector2 direction = new Vector2(inputX, inputY);
        Vector2 normalizedDirection = direction.normalized;
        if (inputX > 0)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else if (inputX < 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

        if (inputX != 0 || inputY != 0)
        {
            myAnimator.SetBool("Walking", true);
        }
        else
        {
            myAnimator.SetBool("Walking", false);
        }

        myRB.velocity = normalizedDirection * speed;
    }
}
