using UnityEngine;
using UnityEngine.SceneManagement;

public class InGameKeyboardHandler : MonoBehaviour {
	/*
	 * Checks for input of Escape and opens the Main scene page from the InGame page
	 */
    void Update() {
        if (Input.GetKeyDown("escape")) {
            // "Main" must be a scene included in the build.
            SceneManager.LoadScene("Main");
        }
    }
}
