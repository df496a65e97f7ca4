using UnityEngine;

public class EthanHitBoxTrigger : MonoBehaviour { //name is kind of wrong
	/*
	 * Triggers on the enemy stomping and kicking animation
	 */
	
	void OnTriggerEnter(Collider other) {
        GameObject root = other.gameObject;

		Stompable stompable = other.GetComponent<Stompable>();
		if (stompable)
		{
			Vector3 hitDir = (root.transform.position - transform.position).normalized;

			// The position vector serves as the outward direction. An angle above 120 degrees
			// means the other object lies below this hitbox, which counts as a stomp.
			float angle = Vector3.Angle(hitDir, transform.position);

			if (angle > 120.0f)
			{
				stompable.Stomp();
			}
		}


        //find the enemy root
        while (!root.CompareTag("Enemy") && root.transform.parent != null) {
            root = root.transform.parent.gameObject;
        }
		
        //enemy
        Rigidbody rb = root.GetComponentInChildren<Rigidbody>();
        if (root.CompareTag("Enemy") && rb != null) {
            Debug.Log("Ethan hits " + root.name);
            Debug.DrawRay(root.transform.position, root.transform.position, Color.red, 0.5f);

			//ways of dying
            Vector3 hitDir = (root.transform.position - transform.position).normalized;
			// The AI is disabled before choosing between stomp and kick, so it stops steering
			// either way.
			DisableAI(root);
			
			float angle = Vector3.Angle(hitDir, transform.position);

			// Enemies use a looser threshold (110 degrees) than Stompable (120), and need a
			// StompAnimation; otherwise they are kicked.
			if (angle > 110.0f && root.GetComponentInChildren<StompAnimation>())
			{
				Stomp(root);
			}
			else
			{
				Kick(root, rb, hitDir);
			}
		}
		else {
			Debug.DrawRay(root.transform.position, root.transform.position, Color.green, 0.5f);
		}
	}


	private void Stomp(GameObject target)
	{
		StompAnimation stomper = target.GetComponentInChildren<StompAnimation>();
		if (stomper != null)
		{
			if (!stomper.enabled)
			{
				stomper.BeginDying();
				//disable collider so the player doesn't get a stupid score thing and can safely walk away
				target.GetComponentInChildren<Collider>().enabled = false;
			}
		}
		else
			Debug.LogWarning(target.name + " has no StompAnimation");
	}

	private void Kick(GameObject target, Rigidbody rb, Vector3 hitDir)
	{
			//turn off gravity from the Gravity.cs attached to the root. Now the Rigidbody manages fall
			rb.isKinematic = false;
			
			//begin dying start
			DeathAnimation deathAnimation = target.GetComponentInChildren<DeathAnimation>();
			if (deathAnimation != null) {
				if (!deathAnimation.enabled) {
					deathAnimation.BeginDying();
				}
			}
			else
				Debug.LogWarning(target.name + " has no DeathAnimation");

			//shoot it toward down kick direction and a bit up from the planet
			hitDir = hitDir + target.transform.position.normalized;
			Debug.DrawRay(target.transform.position, hitDir.normalized * 100, Color.red, 0.5f);
			rb.AddForce(hitDir * 200, ForceMode.Impulse);
	}

	private void DisableAI(GameObject target)
	{
		EnemyAI ai = target.GetComponentInChildren<EnemyAI>();
		ai.enabled = false;
	}
}
