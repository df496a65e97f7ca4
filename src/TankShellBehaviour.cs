using UnityEngine;

public class TankShellBehaviour : MonoBehaviour {
	/*
	 * Script for the round shell that a tank fires at the player. It flies straight ahead in the direction the tank aimed it.
	 * The tank plays the firing sound.
	 */

	public ParticleSystem playerHitParticles; //particles to emit when the shell hits the player
	public AudioClip argPang; //sound to emit from the tank that fired the shell
	public AudioClip playerHitSound; //sound to emit when this shell hits the player
	public float lifeTime = 2f; //seconds before shell naturally vanishes
	public float speed = 200; //speed of shell

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag("Player")) {
			//hit the player: emit particles and sound
			ParticleSystem newParticles = (ParticleSystem)Instantiate(playerHitParticles);
			newParticles.transform.position = transform.position;
			if (playerHitSound) {
				AudioSource src = other.gameObject.GetComponentInParent<AudioSource>();
				src.PlayOneShot(playerHitSound, 0.4f);
			}
			//damage the player
			ScoreHandler.instance.hp -= 5;
			Destroy(gameObject);
		} else if (other.gameObject.CompareTag("Building")) {
			//hit a building
			Destroy(gameObject);
		}
	}

	void Update() {
		//tick down lifetime
		lifeTime -= Time.deltaTime;
		if (lifeTime < 0) {
			Destroy(gameObject);
		}

		//fly straight ahead
		transform.Translate(Vector3.forward * speed * Time.deltaTime, Space.Self);
	}
}
