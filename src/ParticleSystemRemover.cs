using UnityEngine;

public class ParticleSystemRemover : MonoBehaviour {
	/*
	 * Automatically destroys this game object when the particle system to which this is attached finishes
	*/
    void Start() {
        // Lifetime is the system's main duration; particle lifetimes beyond it are not counted.
        Destroy(gameObject, GetComponent<ParticleSystem>().main.duration);
    }

}
