/*
 * Pans a menu camera while the mouse sits within 50 pixels of a screen edge. Update turns the
 * mouse position into a -1, 0 or 1 step per axis. LateUpdate cancels any step that would push the
 * view past ±cmlX or ±cmlY, then translates by displacement times speed.
 */
using UnityEngine;

public class CameraMenuFollow : MonoBehaviour {

    public float cmlY;
    public float cmlX;
    public float speed;
    private Vector2 displacement;

    private void Update()
    {
        Vector2 mouseWorldPosition = Camera.main.ScreenToWorldPoint(new Vector2(Input.mousePosition.x, Input.mousePosition.y));

        // The edge bands are found by converting 50-pixel screen offsets to world space, so they
        // follow the camera as it moves.
        if (mouseWorldPosition.x < Camera.main.ScreenToWorldPoint(new Vector3(50, 0, Camera.main.nearClipPlane)).x)
        {
            displacement.x = -1;
        }
        else if (mouseWorldPosition.x > Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - 50, 0, Camera.main.nearClipPlane)).x)
        {
            displacement.x = 1;
        }
        else
        {
            displacement.x = 0;
        }
        if (mouseWorldPosition.y < Camera.main.ScreenToWorldPoint(new Vector3(0, 50, Camera.main.nearClipPlane)).y)
        {
            displacement.y = -1;
        }
        else if (mouseWorldPosition.y > Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height - 50, Camera.main.nearClipPlane)).y)
        {
            displacement.y = 1;
        }
        else
        {
            displacement.y = 0;
        }
    }

     void LateUpdate()
    {

        // The vertical limit uses the orthographic half-height. With a size of 5 and cmlY of 10,
        // upward panning stops once the camera centre passes y=5.
        if((transform.position.y + Camera.main.orthographicSize) > cmlY && displacement.y > 0)
        {
            displacement.y = 0;
        }
        else
        {
            if((transform.position.y - Camera.main.orthographicSize) < -cmlY && displacement.y < 0)
            {
                displacement.y = 0;
            }
        }
        // The horizontal limits use the screen's left and right edges in world space, so no
        // separate width term is needed.
        if (Camera.main.ScreenToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane)).x < -cmlX && displacement.x < 0)
        {
            displacement.x = 0;
        }
        else if(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, Camera.main.nearClipPlane)).x > cmlX && displacement.x > 0)
        {
            displacement.x = 0;
        }

        // Each active axis moves speed units per frame, and Time.deltaTime is not applied.
        transform.Translate(displacement * speed);
    }
}
