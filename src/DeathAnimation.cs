using UnityEngine;

public class DeathAnimation : MonoBehaviour {
	/*
	 * When this component is enabled and then destroyed after 5 seconds elapse, it creates particles and sound that make it look
	 * like the object is exploding.
	 */
	
	public ParticleSystem deathParticles; //the particles to emit when exploding. should be an orange explosions
	public AudioClip audioClip; //the death sound
	public float audioVolume = 0.5f; //how loudly this game object will emit the death sound. set to 0.1 for a tad bit quieter

	private float removalTimer = 5.0f; //how long to wait before destroying the game object and all of its particles

	void Awake() {
		//when this script is attached to a game object, we don't want the explosion animation to be playing
		GetComponent<DeathAnimation>().enabled = false;
	}

	//call this to start exploding
	public void BeginDying() {
		// Repeated calls are ignored once dying has started.
		if (enabled)
			return;
		
		enabled = true;
		
		if (deathParticles) {
            ParticleSystem newParticles = (ParticleSystem)Instantiate(deathParticles, transform.position, transform.rotation);
            // Parenting the particles means they are destroyed together with this object.
            newParticles.transform.SetParent(transform);
        }
		
		//play the exploding sound
		if (audioClip)
        {
            AudioSource src = GetComponent<AudioSource>();
            src.PlayOneShot(audioClip, audioVolume);
        }
	}
	
	//wait 5 seconds then destroy this object
	void Update() {
		// This ticks only while enabled, so the 5 seconds count from BeginDying.
		removalTimer -= Time.deltaTime;
		if (removalTimer < 0) {
			Destroy(gameObject);
		}
	}
}
