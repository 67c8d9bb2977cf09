/*
 * Steers a parent Rigidbody2D toward hostile targets it can see. Trigger entries add objects whose
 * Stats alignement differs from this one's to targets. RefreshTarget drops destroyed or
 * out-of-range targets and picks the first one left as currentTarget. FixedUpdate then moves at
 * speed along the direction CheckForPathTarget returns. Update sets myState from whether a target
 * exists, and CallStateMethod dispatches that state to overridable methods that are empty here.
 */
using System.Collections.Generic;
using UnityEngine;

public class SimpleAi : MonoBehaviour {
    public float speed;
    public List<Transform> wayPoints = new List<Transform>();
    public List<GameObject> targets = new List<GameObject>();
    public LayerMask castMask;
    public GameObject currentTarget;
    public float targetRefreshRate;
    public Transform leftEnd;
    public Transform rightEnd;
    float targetStamp;
    public float rangeLimit;
    states myState;
    Stats myStats;
    Rigidbody2D myRB;

    void Start() {
        myStats = GetComponentInParent<Stats>();
        myRB = GetComponentInParent<Rigidbody2D>();
    }

    void Update() {
        if (currentTarget) {
            Debug.Log(CheckForPathTarget(currentTarget.transform));
        }

        // Target refresh is throttled; with targetRefreshRate 0.5 it runs at most twice a second.
        if (targetStamp < Time.time) {
            RefreshTarget();
            targetStamp = Time.time + targetRefreshRate;
        }

        if (!currentTarget) {
            myState = states.idle;
        } else if (currentTarget) {
            myState = states.attack;
        }
    }

    void FixedUpdate() {
        if (currentTarget) {
            // Runs in FixedUpdate because it sets Rigidbody2D velocity; with no target it stops.
            myRB.velocity = CheckForPathTarget(currentTarget.transform) * speed;
        } else {
            myRB.velocity = Vector2.zero;
        }
    }

    void CallStateMethod() {
        switch (myState) {
            case states.idle:
                IdleState();
                break;

            case states.chasing:
                ChasingState();
                break;

            case states.attack:
                AttackState();
                break;

            case states.goingto:
                GoingToState();
                break;

            default:
                break;
        }
    }

    public virtual void IdleState() {

    }

    public virtual void ChasingState() {

    }

    public virtual void AttackState() {

    }

    public void GoingToState() {

    }

    public void RefreshTarget() {
        if (targets.Count > 0) {
            for (int i = 0; i < targets.Count; i++) {
                if (targets[i]) {
                    // The Vector2 cast drops z, which Stats overwrites from its feet height, so
                    // range is measured in the x-y plane only; with rangeLimit 5, a target 6 units
                    // away is removed, and currentTarget is cleared if it was that target.
                    if (((Vector2)(targets[i].transform.position - transform.position)).magnitude > rangeLimit) {
                        if (targets[i] == currentTarget) {
                            currentTarget = null;
                        }
                        targets.Remove(targets[i]);
                    }
                } else {
                    // A destroyed target tests false above and is removed by index.
                    targets.RemoveAt(i);
                }
            }
        }

        // Falls back to the earliest remaining target when the current one was cleared or never
        // set.
        if (targets.Count > 0 && currentTarget == null) {
            currentTarget = targets[0];
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        // Needs the Targetable tag and a Stats on the collider or one of its parents; the
        // collider's parent object, not the collider itself, is stored.
        if (other.CompareTag("Targetable") && other.GetComponentInParent<Stats>()) {
            Stats otherStats = other.GetComponentInParent<Stats>();
            if (myStats.alignement != otherStats.alignement) {
                targets.Add(other.transform.parent.gameObject);
                if (!currentTarget) {
                    currentTarget = other.transform.parent.gameObject;
                }
            }
        }
    }

    /// <summary>
    /// Returns a unit direction toward the target only when three linecasts are all clear: one from
    /// the parent position, one from leftEnd and one from rightEnd. Otherwise it returns zero.
    /// </summary>
    public Vector2 CheckForPathTarget(Transform targetPosition) {
        Vector2 myPos = transform.parent.transform.position;
        Vector2 leftEndPos = leftEnd.transform.position;
        Vector2 rightEndPos = rightEnd.transform.position;
        Vector2 targetPos = targetPosition.position;
        RaycastHit2D hitMid = Physics2D.Linecast(myPos, targetPos, castMask);
        RaycastHit2D hitLeft = Physics2D.Linecast(leftEndPos, targetPos, castMask);
        RaycastHit2D hitRight = Physics2D.Linecast(rightEndPos, targetPos, castMask);
        bool hitTargetMid = false;
        bool hitTargetRight = false;
        bool hitTargetLeft = false;

        Debug.DrawLine(myPos, targetPos, Color.red, 1);
        Debug.DrawLine(leftEndPos, targetPos, Color.red, 1);
        Debug.DrawLine(rightEndPos, targetPos, Color.red, 1);

        // A cast counts as clear when it hits nothing on castMask or when its first hit is the
        // target's own transform; a hit on a child collider of the target does not match.
        if (hitMid) {
            if (hitMid.transform == targetPosition) {
                hitTargetMid = true;
            } else {
                hitTargetMid = false;
            }
        } else {
            hitTargetMid = true;
        }
        if (hitLeft) {
            if (hitLeft.transform == targetPosition) {
                hitTargetLeft = true;
            } else {
                hitTargetLeft = false;
            }
        } else {
            hitTargetLeft = true;
        }
        if (hitRight) {
            if (hitRight.transform == targetPosition) {
                hitTargetRight = true;
            } else {
                hitTargetRight = false;
            }
        } else {
            hitTargetRight = true;
        }

        if (hitTargetLeft) {
            if (hitTargetRight) {
                if (hitTargetMid) {
                    // The direction starts at this transform while the casts start at the parent,
                    // so any offset between them shifts the heading.
                    return (targetPosition.position - transform.position).normalized;
                }
            }
        }

        //All Checks failed? OK then we stay still.
        return Vector2.zero;
    }

    /// <summary>
    /// Single-line variant for a point: any hit on castMask blocks movement, so a wall in between
    /// returns zero and open ground returns the normalized offset.
    /// </summary>
    public Vector2 CheckForPath(Vector2 targetPosition) {
        Vector2 myPos = transform.parent.transform.position;
        RaycastHit2D hit = Physics2D.Linecast(myPos, targetPosition, castMask);

        Debug.DrawLine(myPos, targetPosition, Color.red, 1);

        if (hit) {
            return Vector2.zero;
        }
        return (targetPosition - myPos).normalized;
    }

    enum states {
        idle,
        chasing,
        attack,
        goingto
    }
}
