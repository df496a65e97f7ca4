using UnityEngine;

public class StompAnimation : MonoBehaviour {
	/* When enabled and destroyed after 5 seconds, this script makes it look like the object was just stomped 
	 * on by the player */
	
	public AudioClip audioClip; //the sound to emit when stomped

	public float stompDuration = 0.1f; //how long in seconds to do the up/down stomp animation
    private float stompTimer; //how much in seconds there's left to do remaining in the up/down stomp animation
	private Vector3 originalScale; //save the original scale of the object so we can stomp it back after stomping it
	public float audioVolume = 0.5f; //how loudly to play the stompee sound

	private float removalTimer = 5.0f; //how long to wait after enabling the stomp animation before destroying this object completely

	void Awake() {
		// The scale is captured before anything changes it, since the animation is computed from
		// this value.
		originalScale = transform.localScale;
		//stomp animation shouldn't be playing at the beginning
		GetComponent<StompAnimation>().enabled = false;
	}

	//call this to make this object start the stomping animation and sound
	public void BeginDying() {
		if (enabled)
			return;
		
		enabled = true;
		stompTimer = stompDuration;
		
		if (audioClip)
        {
            AudioSource src = GetComponent<AudioSource>();
            src.PlayOneShot(audioClip, audioVolume);
        }
	}

	//update our animation and destroy the object after 5 seconds
	void Update() {
		if (stompTimer > 0) {
			stompTimer -= Time.deltaTime;
			// Clamping to 0 makes the final frame land exactly on the end state.
			if (stompTimer < 0) {
				stompTimer = 0;
			}

			//fabulous: stretches the scale in the x and z direction (length and width of the tank)
            //and squishes the scale in y direction, then animates it back to normal after we're done stomping
			transform.localScale = new Vector3(
				originalScale.x + 0.3f * originalScale.x * (1-stompTimer/stompDuration),
				Mathf.Max(0.1f,originalScale.y* (stompTimer/stompDuration)),
				originalScale.z + 0.3f * originalScale.z * (1-stompTimer/stompDuration));
		}

		//then destroy it
		removalTimer -= Time.deltaTime;
		// Removal counts from BeginDying, because Update runs only while enabled.
		if (removalTimer < 0) {
			Destroy(gameObject);
		}
	}
}
