using UnityEngine;
using UnityEngine.SceneManagement;

public class StartButton : MonoBehaviour {
	/*
	 * Loads the actual, gameplay scene when the start button is clicked.
	 * The start button is set to call function StartButtonPressed as its onclick listener, in the scene view.
	 */
    public void StartButtonPressed() {
        // "World_1" must be a scene included in the build.
        SceneManager.LoadScene("World_1");
    }
}
