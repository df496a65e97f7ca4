using UnityEngine;

public class CameraController : MonoBehaviour {
	/*
	 * Behavior script for the main camera. Tries to always look downward on the target object like in Star Wars: BattleFront 2.
	 * Setup in the scene starts in a bad position (under planet) but it snaps into place, and then places itself correctly when 
	 * the target object is farther, for example.
	 */
	
    public GameObject target; //The global target reference is set in the Scene view directly
    public float distance = 450; //how far away from the object the camera tries to keep
    public float yOffset = 300; //how far above (local to the object) to look

    void Start () {
    }

    void LateUpdate () {
		//set proper distance from planet center and translate to above the object
        transform.position = target.transform.position.normalized * (distance+target.transform.position.magnitude);
        // This moves down in the camera's own space using last frame's rotation, because rotation
        // is set below.
        transform.Translate(Vector3.down * yOffset, Space.Self);

		//rotate to look at the target
        Vector3 up = target.transform.up.normalized;
        Vector3 diff = target.transform.position - transform.position;
        // Using the target's up as the hint makes the camera roll with the target.
        transform.rotation = Quaternion.LookRotation (diff, up);
    }
}
