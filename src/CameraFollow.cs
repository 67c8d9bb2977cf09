/*
 * Moves the camera toward its target in one of two modes, read from SaveSystem 0.1 s after Start.
 * Constant follow moves in proportion to the remaining gap each frame. The other mode eases toward
 * a stored wantedPosition, which is refreshed only when the camera's trigger is exited.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public Transform target;
    public float speed;
    public float height;
    public float zoomDamping;
    public bool constantFollow;
    public Vector3 wantedPosition;
    /// <summary>
    /// This is the local z offset passed to TransformPoint when wantedPosition is computed.
    /// </summary>
    private float distance = -10.0f;
    public float damping = 5;

    void Start ()
    {
        // The mode is read through Invoke by name, while wantedPosition is needed from the first
        // frame, so target must already be assigned.
        Invoke("CheckCameraFollow", 0.1f);
        wantedPosition = target.TransformPoint(0, height, distance);
    }

    void Update()
    {
        if (target)
        {

            if (constantFollow)
            {
                Vector2 displacement = target.transform.position - transform.position;
                Vector2 direction = displacement.normalized;
                // Speed scales with distance, so a 4-unit gap at speed 2 moves 8 units per second
                // and eases off as the gap closes. The Vector2 conversion drops z.
                transform.Translate(direction * speed * (displacement.magnitude) * Time.deltaTime);
            }
            else
            {
                transform.position = Vector3.Lerp(transform.position, wantedPosition, Time.deltaTime * damping);
            }
        }
    }

    void OnTriggerExit2D()
    {
        if (target)
        {
            // The wanted position is recomputed only when the camera leaves a trigger.
            wantedPosition = target.TransformPoint(0, height, distance);
        }
    }

    public void Reset()
    {
        transform.position = new Vector3(0, 0, transform.position.z);
        wantedPosition = new Vector3(0, 0, transform.position.z);
    }

    void CheckCameraFollow()
    {
        constantFollow = FindObjectOfType<SaveSystem>().cameraConstantFollow;
    }

}
