using UnityEngine;

[RequireComponent(typeof(Human))]

public class HumanController : MonoBehaviour {
	/*
	 * Controls the dude
	 */
	
    /// <summary>
    /// The name of the Animator parameter that should be modified
    /// according to the speed of this Human.
    /// </summary>
    public string SpeedAnimatorName = "Forward";

    /// <summary>
    /// The name of the Animator parameter that should be modified
    /// according to the grounded status of this Human.
    /// </summary>
    public string GroundedAnimatorName = "OnGround";

    /// <summary>
    /// The name of the Animator parameter that should be modified
    /// when this human attacks.
    /// </summary>
    public string AttackAnimatorName = string.Empty;

    /// <summary>
    /// The name of the Animator parameter that should be modified
    /// according to the turning direction of this Human.
    /// </summary>
    public string TurnAnimatorName = "Turn";

    /// <summary>
    /// The name of the Animator parameter that should be modified when this
    /// human crouches.
    /// </summary>
    public string CrouchAnimatorName = "Crouch";

    /// <summary>
    /// The name of the Animator parameter that should be modified when
    /// this human jumps.
    /// </summary>
    public string JumpAnimatorName = "Jump";

    /// <summary>
    /// The power used to calculate the speed amount applied to this Human.
    /// </summary>
    public float speedPower = 100;

    /// <summary>
    /// The power used to calculate the turning power applied to this Human.
    /// </summary>
    public float steeringPower = 100;

    /// <summary>
    /// Speed will be multiplied by this amount by hitting ⇧ Shift.
    /// </summary>
    public float runModifierRatio = 1.5f;

    private Human character;
    private Animator animator;

    private bool inBuilding;

    void Start() {
        character = GetComponent<Human>();
        animator = GetComponentInChildren<Animator>();
        animator.SetBool(GroundedAnimatorName, true);
        // Including the run ratio normalises the speed parameter. With the defaults, a full walk
        // gives 100 / 150 ≈ 0.67 and a run gives 1.
        character.MaxMoveSpeed = speedPower*runModifierRatio;
        character.MaxTurnSpeed = steeringPower;

        inBuilding = false;
    }

    private void OnTriggerEnter(Collider other) {
        if (other.CompareTag("Building")) {
            // A single flag: leaving any building clears it, even while still inside an
            // overlapping one.
            inBuilding = true;
        }
    }
    private void OnTriggerExit(Collider other) {
        if (other.CompareTag("Building")) {
            inBuilding = false;
        }
    }

    void Update() {
        var moveDir = Input.GetAxis("Horizontal");
        var power = Input.GetAxis("Vertical");

        var runMod = Input.GetKey(KeyCode.LeftShift) ? runModifierRatio : 1;

        // Turning flips when reversing. Mathf.Sign(0) is 1, so turning on the spot keeps the
        // normal direction.
        character.TurnSpeed = moveDir * steeringPower * Mathf.Sign(power);
        if (!inBuilding) {
            character.MoveSpeed = power * speedPower * runMod;
        } else {
            //can't seem to move in a building
            character.MoveSpeed = 0;
        }

        // An empty parameter name skips that Animator update.
        if (SpeedAnimatorName != string.Empty)
            animator.SetFloat(SpeedAnimatorName, Mathf.Abs(character.MoveSpeed / character.MaxMoveSpeed));
        if (TurnAnimatorName != string.Empty)
            animator.SetFloat(TurnAnimatorName, character.TurnSpeed / character.MaxTurnSpeed);

        if (CrouchAnimatorName != string.Empty) {
            bool isCrouch = Input.GetKey(KeyCode.LeftControl);
            // The collider changes only on a transition, detected against the Animator value
            // before it is overwritten below. Halving and then doubling restores the original
            // height and centre.
            if (animator.GetBool(CrouchAnimatorName) != isCrouch) {
                var col = GetComponent<CapsuleCollider>();
                if (isCrouch) {
                    col.height /= 2;
                    col.center = new Vector3(col.center.x, col.center.y / 2, col.center.z);
                } else {
                    col.height *= 2;
                    col.center = new Vector3(col.center.x, col.center.y * 2, col.center.z);
                }
            }
            // This must come after the comparison above, or transitions would never be detected.
            animator.SetBool(CrouchAnimatorName, isCrouch);
        }

        if (Input.GetKeyDown(KeyCode.Space)) {
            character.Jump();
            // animationControlsMovement is never set back to true here, so after the first jump
            // Human moves itself.
            character.animationControlsMovement = false;
        }

        if (JumpAnimatorName != string.Empty)
            animator.SetFloat(JumpAnimatorName, Mathf.Min(15, character.DistanceToGround / (character.jumpPower / 4) * 15) - 9);
        if (character.Grounded)
            animator.SetFloat("JumpLeg", power);

        animator.SetBool(GroundedAnimatorName, character.Grounded);
    }

}
