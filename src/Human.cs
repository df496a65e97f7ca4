/*
 * Moves a character over a round world. Each frame it measures the ground distance with a downward
 * ray and can move and turn by MoveSpeed and TurnSpeed. It then realigns so its up points away
 * from the world origin, and it rises for about half a second after Jump.
 */
using UnityEngine;

public class Human : MonoBehaviour {
    public float MoveSpeed { get; set; }
    public float TurnSpeed { get; set; }
    public bool Grounded { get; set; } //is the human close enough to the ground
    public float DistanceToGround { get; set; }
	
    public float MaxMoveSpeed { get; set; }
    public float MaxTurnSpeed { get; set; }
	
    public bool animationControlsMovement = true; //do we walk according to the animation or do we actually move?
    public float jumpPower = 100; //how high to jump

    private Transform theTransform;
	
    private float jumpTime = 0; //time since we began jumping

    void Start() {
        theTransform = GetComponent<Transform>();
        Grounded = true;
    }
	
    void Update() {
        RaycastHit hit;
        // The ray starts one unit above the feet so ground right underneath is still hit; a miss
        // within 100 units keeps the previous distance and grounded values.
        if (Physics.Raycast(theTransform.position + theTransform.up, -theTransform.up, out hit, 100)) {
            DistanceToGround = hit.distance;
            Grounded = hit.distance < 2.0f;
        }

        if (animationControlsMovement == false) {
            theTransform.Translate(Time.deltaTime * MoveSpeed * Vector3.forward, Space.Self);
        }
        // Forward is the cross of down and the current right, so heading is kept while up follows
        // the sphere.
        var upVector = transform.position.normalized;
        var rightVec = transform.right.normalized;
        var fwdVec = Vector3.Cross(-upVector, rightVec);
        transform.rotation = Quaternion.LookRotation(fwdVec, upVector);

        if (animationControlsMovement == false) {
            transform.Rotate(Vector3.up, Time.deltaTime*TurnSpeed, Space.Self);
        }

        // Zero means no jump; at jumpPower 100 a jump rises about 50 units over its 0.5 seconds.
        if (jumpTime != 0) {
            theTransform.Translate(Time.deltaTime * jumpPower * Vector3.up, Space.Self);

            float t = Time.time - jumpTime;
            if (t > 0.5f) {
                jumpTime = 0;
            }
        }
    }

    public void Jump() {
        jumpTime = Time.time;
    }

}
