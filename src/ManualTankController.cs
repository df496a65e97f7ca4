using UnityEngine;

public class ManualTankController : MonoBehaviour {
    /*
	 * Controls the tank free. Also tries to emulate AI movement. Specifically, movement that leans the tank to the current
	 * up vector, although in this case the up vector is outward from the planet.
	*/
    public float rotationSpeed = 200;
    public float movementSpeed = 200;

    void Start () {
        // Starts with up pointing away from the planet centre.
        transform.up = transform.position;
    }

    void Update () {
        float fb = Input.GetAxis("Vertical");
        transform.Translate(Vector3.forward * fb * movementSpeed * Time.deltaTime, Space.Self);
        var upVector = transform.position.normalized;
        var rightVec = transform.right.normalized;
        var fwdVec = Vector3.Cross(-upVector, rightVec);
        // Re-aligns up to the radial direction after moving, keeping the right axis.
        transform.rotation = Quaternion.LookRotation(fwdVec, upVector);

        //optionally control the tank's angle manually
        float lr = Input.GetAxis("Horizontal");
        // Rotates by the raw axis value in degrees per frame, independent of deltaTime.
        transform.Rotate(Vector3.up, lr, Space.Self);
    }
}
