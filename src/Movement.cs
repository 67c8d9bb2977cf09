/*
 * Moves the player from the raw Horizontal and Vertical axes each physics step. It normalizes the
 * direction so diagonals are no faster and flips the x scale to face the direction of movement,
 * and it does nothing while movementAllowed is false.
 */
using UnityEngine;

public class Movement : MonoBehaviour {

    public float speed;
    private Rigidbody2D myRB;
    public bool movementAllowed;
    
    

	// Use this for initialization
	void Start ()
    {
        myRB = GetComponent<Rigidbody2D>();
        movementAllowed = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void FixedUpdate()
    {
        float moveX = Input.GetAxisRaw("Horizontal"); // -1 is left
        float moveY = Input.GetAxisRaw("Vertical"); // -1 is down
        

        Vector2 direction = new Vector2(moveX, moveY);
        Vector2 normalizedDirection = direction.normalized;

        if (movementAllowed)
        {
            if (moveX > 0)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                if (moveX < 0)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
            }

            // Raw input of (1, 1) normalizes to about (0.71, 0.71), so diagonal speed equals
            // speed. While movementAllowed is false, velocity is not reset, so the body keeps its
            // last velocity.
            myRB.velocity = normalizedDirection * speed;
        }
    }
}
