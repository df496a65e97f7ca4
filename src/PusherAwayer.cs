/*
 * The update and collision handlers have empty bodies, so the component does nothing.
 */
using UnityEngine;

public class PusherAwayer : MonoBehaviour {
    void Update() {

    }
	void OnCollisionEnter(Collision c) {
		
	}
}
