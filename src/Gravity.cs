using UnityEngine;

public class Gravity : MonoBehaviour {
	/*
	 * Causes terminal velocity toward the center of the world, stops objects from passing through the ground
	 * and keeps object at 500 from the center minimum to simulate a 1000-diameter planet
	 */
	
	public float gravityPower = 0.1f;
	private Vector3 oldPosition;

	void Start() {
		oldPosition = transform.position;
	}
	
	void FixedUpdate () {
		Vector3 dirToCenter = (Vector3.zero - transform.position).normalized;
		// This is the inward component of the last step's displacement, multiplied by
		// fixedDeltaTime. It is positive when the object moves toward the centre.
		float vt = (Vector3.Dot(transform.position - oldPosition, dirToCenter) * Time.fixedDeltaTime);
		oldPosition = transform.position;
		
		Rigidbody rb = GetComponentInChildren<Rigidbody>();
		if (rb != null && !rb.isKinematic) {
			rb.useGravity = false;
			// VelocityChange adds gravityPower to the velocity every physics step, regardless of
			// mass.
			rb.AddForce(dirToCenter * gravityPower, ForceMode.VelocityChange);
		} else {
			//theorize how close the ground can and should be if going down, and how close the next ground can be if moving up
			Vector3 pt = getClosestPoint(transform.position, dirToCenter, null);
			
			//have to have a surface above if we got a surface below
			//if there's nothing above apparently, let it fall infinitly into the infinte space
			if (Vector3.Distance(pt, Vector3.zero) > 0) {
				//from the supposedly closest surface, find the next surface upward if it can be found
				Vector3 ptToUp = getClosestPoint(pt, dirToCenter*-1.0f, gameObject);
				
				if (Vector3.Distance(ptToUp, Vector3.zero) > 0) {
					float h = gravityPower + vt;
					float gap = Vector3.Distance(pt, ptToUp);
					// Caps the step at the gap so the object stops at the ground instead of
					// passing through it.
					if (h > gap)
						h = gap;
					transform.position = transform.position + dirToCenter * h;
				}
			}
		}
		
		float distanceToCenter = Vector3.Distance(transform.position, Vector3.zero);
		if (distanceToCenter < 499) {
			// Since distanceToCenter is below 500, the factor is negative and pushes outward to
			// radius 500. For example, at 490 it moves 10 outward.
			transform.position = transform.position + dirToCenter * (distanceToCenter - 500);
		}
	}
	
	Vector3 getClosestPoint(Vector3 origin, Vector3 dir, GameObject onlyCountThisGO) {
		// The origin is backed off 0.01 so a surface exactly at the origin is still hit.
		RaycastHit[] hits = Physics.RaycastAll(origin + dir * -0.01f, dir, float.MaxValue);
		Vector3 pt = Vector3.zero;
		float mindist = float.MaxValue;
		for (int i = 0; i < hits.Length; i++) {
			bool counts = onlyCountThisGO == null;
			if (!counts) {
				Collider[] cs = gameObject.GetComponentsInChildren<Collider>();
				for (int j = 0; j < cs.Length; j++) {
					if (cs[j] == hits[i].collider) {
						counts = true;
						break;
					}
				}
			}
			if (counts && onlyCountThisGO == null) {
				counts = hits[i].transform.gameObject.CompareTag("Ground");
			}
			if (counts) {
				// Distance is measured from this transform, not from the ray origin.
				float distance = Vector3.Distance(hits[i].point, transform.position);
				if (distance < mindist) {
					mindist = distance;
					pt = hits[i].point;
				}
			}
		}
		return pt;
	}
}
