using UnityEngine;

public class TankSpawner : MonoBehaviour {
	/*
	 * Sends out a new tank from the fort tower every few seconds, until the tower is stomped flat and Stompable turns this off.
	 */

	public GameObject tankPrefab; //the tank to send out
	public float spawnInterval = 30; //seconds between two tanks

	private float spawnTimer; //seconds left until the next tank

	void Start() {
		spawnTimer = spawnInterval;
	}

	void Update() {
		spawnTimer -= Time.deltaTime;
		if (spawnTimer < 0) {
			//a little out in front of the tower; EnemyAI drops the tank onto the ground
			Instantiate(tankPrefab, transform.position + transform.forward * 40, transform.rotation);
			spawnTimer = spawnInterval;
		}
	}
}
