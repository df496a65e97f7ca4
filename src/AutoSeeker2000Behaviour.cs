using UnityEngine;

public class AutoSeeker2000Behaviour : MonoBehaviour {
	/*
	 * Script for the Seeker missile that travels toward the TOUPEE airship. Also emits a whoosh sound while flying through the air.
	*/
	
	public ParticleSystem playerHitParticles; //particles to emit when the missile hits the player
	public AudioClip argPang; //sound to emit from the tank that fired the rocket/missile
	public AudioClip playerHitSound; //sound to emit when this missile hits the player
	public float lifeTime = 2f; //seconds before missile naturally vanishes
	
	public bool useSpecialUpswingLaunch = true; //should this missile launch itself upward instead of immediately toward the airship?
	
	private float timeLived = 0;
	private float speed = 50; //speed of missile
	
	private GameObject target; //will be the TOUPEE
	
	void Start () {
		//find the airship, emit pang sound
		target = GameObject.FindWithTag("Player");
		// Needs a Player-tagged object with an AudioSource. The launch sound plays from the
		// player's source, not from the tank.
		target.GetComponent<AudioSource>().PlayOneShot(argPang, 0.5f);
	}
	
	Vector3 getDesiredDir() {
		//if we are in the initial upswing stage and we're allowed upswings, we steer toward directly up.
		//otherwise toward the target.
		if (timeLived < 0.555555f && useSpecialUpswingLaunch) {
			Vector3 vecToCenter = (transform.position - Vector3.zero).normalized;
			// This reduces to the outward direction from the planet centre. For example, at (0,
			// 600, 0) the missile steers toward (0, 1, 0).
			return ((transform.position + vecToCenter * 150000) - transform.position).normalized;
		}
		// Aims 150 units above the target along the target's own up, not at its centre.
		return ((target.transform.position + target.transform.up*150) - transform.position).normalized;
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag("Player")) {
			//hit the player!!!
			//emit particles and sound
			ParticleSystem newParticles = (ParticleSystem)Instantiate(playerHitParticles);
			newParticles.transform.position = transform.position;
			if (playerHitSound) {
				//the audio source of the player...
			    AudioSource src = other.gameObject.GetComponentInParent<AudioSource>();
			    src.PlayOneShot(playerHitSound, 0.4f);
			}
			//damage the player
			ScoreHandler.instance.hp -= 5;
			//delete this missile
			Destroy(gameObject);
		} else if (other.gameObject.CompareTag("Building")) {
			//this happens if this missile hits a building. Delete ourselves.
			Destroy(gameObject);
		}
	}

	void Update () {
		//tick down lifetime
		lifeTime -= Time.deltaTime;
		timeLived += Time.deltaTime;
		if (lifeTime < 0) {
			// Destroy takes effect at the end of the frame, so the rest of this Update still runs.
			Destroy(gameObject);
		}
		
		//accelerate
		speed += speed * Time.deltaTime;
		
		//steer toward TOUPEE or outward
		transform.up = Vector3.RotateTowards(transform.up, getDesiredDir(), (timeLived < 0.555555f && useSpecialUpswingLaunch ? 4 : 2)* Time.deltaTime, 0.0f);
		
		//move along the up direction
		transform.Translate(transform.up * speed * Time.deltaTime, Space.World);
	}
}
