using UnityEngine;
using UnityEngine.SceneManagement;

public class ScoreHandler : MonoBehaviour {
	/*
	 * Keeps the score of the round: the player's hit points and the number of buildings still standing.
	 * When the player has no hit points left or every building is stomped flat, the round is over and the Main scene opens.
	 */

	public static ScoreHandler instance; //the score of the round being played

	public int hp = 100; //the player's hit points
	public int buildings; //how many buildings still stand

	void Awake() {
		instance = this;
	}

	void Update() {
		if (hp <= 0 || buildings <= 0) {
			SceneManager.LoadScene("Main");
		}
	}
}
