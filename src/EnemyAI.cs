using UnityEngine;

public class EnemyAI : MonoBehaviour {
	/*
	 * Class for an enemy that AI's around the ground like a tank, tower, or air unit. Can be set to fire a missile or not.
	 */
	
	public GameObject target; //set to the player initially
	public GameObject[] barrels; //barrel objects from which to spawn projectiles. Gives projectiles their own direction to move.
    private Collider terrainCollider;
	
	protected void Awake() {
        //find the player and set the target to the player, if we don't got a target yet
		if (target == null) {
			target = GameObject.FindWithTag("Player");
		}
	}

	//Put the enemy tank reasonably near ground
	protected void Start() {
        Collider co = GameObject.FindWithTag("Ground").GetComponent<Collider>();
        // The ray starts at radius 1000 on this object's radial line and looks back toward the
        // centre for up to 1000 units.
        Ray r = new Ray(transform.position.normalized * 1000, -transform.position.normalized);
        RaycastHit hit;
        if (co.Raycast(r, out hit, 1000)) {
            // Lifts the object 2% further out from the centre. For example, ground at radius 500
            // puts it at 510.
            transform.position = hit.point * 1.02f;
        }
    }
	
    protected void LateUpdate() {
        var upVector = transform.position.normalized;
        var rightVec = transform.right.normalized;
        // Forward is rebuilt from the current right axis, so heading is kept while up points away
        // from the planet centre.
        var fwdVec = Vector3.Cross(-upVector, rightVec);
        transform.rotation = Quaternion.LookRotation(fwdVec, upVector);
    }

}
