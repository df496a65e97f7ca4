using UnityEngine;

public class TankAI : EnemyAI {
	public GameObject missilePrefab; //missile to fire at the TOUPEE
	public bool iAmRocketLauncher; //set this to true to make the tank fire the Seeker miseel instead of the round shell
	public bool iAmPlaneToo; //set this to true to make the seeker missile skip its upswing launch and head straight for the player
	
	public float rotationSpeed = 200;
	public float movementSpeed = 100;

    public float stopDistance = 50; //how close to try get to the player
    public float backupDistance = 20; //how close to let the player get before backing up
	public float reloadTime = 1; //how long in seconds to pause between shots (appx.)
	private float myLength; //for checking if we should let the AI roll so I don't get stuck a lot
	private float reloadTimer; //how many seconds to go before we can reload
	private float avoidDirection; //-1 means avoid by turning left, 1 means turning right

	/// <summary>
	/// The `new` keyword hides EnemyAI.Awake, so base.Awake must be called for the target lookup.
	/// </summary>
	private new void Awake () {
		base.Awake();
		// The world-space diagonal of the renderer bounds, used as the obstacle probe length.
		myLength = GetComponentInChildren<Renderer>().bounds.size.magnitude; //measure my diagonal length
		reloadTimer = reloadTime;
		
		if (missilePrefab == null) {
			//load the tank shell if we're a tank
			if (!iAmRocketLauncher) {
				missilePrefab = (GameObject)Resources.Load("TankShell");
			} else {
				missilePrefab = (GameObject)Resources.Load("AutoSeeker2000");
			}
		}
		
		// The avoidance side is fixed once per tank.
		avoidDirection = Random.value > 0.5f ? -1.0f : 1.0f;
	}
	
    void Update() {
		float fb = 0;
		float lr = 0;
		
        Vector3 pos = transform.position;
        if (target) {
            //determine position and diff between us and target
            float dist = Mathf.Acos(Vector3.Dot(pos.normalized, target.transform.position.normalized));
            dist *= pos.magnitude;

            // Between backupDistance and stopDistance, fb stays 0 and the tank holds position.
            if (dist > stopDistance) {
                fb = 1;
            } else if (dist < backupDistance) {
                fb = -0.5f;
            }

            //turn while moving to the forward direction
            var currForwardThisFrame = transform.forward.normalized;
            var toTarget = (target.transform.position - pos).normalized;
            // Despite its name, this is the target direction's component along the right axis; its
            // local x sign picks the turn side.
            var toTargetInPlane = Vector3.Project(toTarget, transform.right); //project to forward-up plane
            var toTargetForward = (Vector3.Project(toTarget, transform.forward.normalized).normalized + toTargetInPlane).normalized; //project to forward vector
            Vector3 localToTarget = transform.InverseTransformDirection(toTargetInPlane);
            float turnAmount = Mathf.Acos(Vector3.Dot(currForwardThisFrame, toTargetForward)) * Mathf.Sign(localToTarget.x);

            // The angle is in radians, so 0.2 is about 11.5 degrees. The tank fires only when
            // aimed within that.
            if (Mathf.Abs(turnAmount) > 0.2f) {
                //turn if not looking at it yet
                lr = 0.2f * Mathf.Sign(turnAmount);
            } else {
                //fire
                if (reloadTimer < 0 && dist < 400) {
                    FireAt(target);
                    reloadTimer = reloadTime + Random.value*reloadTime*0.5f;
                }
            }
        }

        //fwd motion on its own
        if (fb != 0) {
            // Probes in the direction of travel, backward when reversing, for one body diagonal.
            if (!Physics.Raycast(transform.position, transform.forward * Mathf.Sign(fb), myLength)) {
                transform.Translate(Vector3.forward * fb * movementSpeed * Time.deltaTime, Space.Self);
            } else {
                //if being blocked, let it roll to the side that's open
                lr = avoidDirection;
            }
		}
		
		//turn
        transform.Rotate(Vector3.up, Time.deltaTime * lr * rotationSpeed, Space.Self);
		 
		 //decay reload timer
		 reloadTimer -= Time.deltaTime;
    }
	
    private void FireAt(GameObject target) {
        GameObject o = (GameObject)Instantiate(missilePrefab, null);
        // Picks a random barrel; the barrels array needs at least one entry.
        o.transform.position = barrels[Mathf.FloorToInt(barrels.Length * Random.value)].transform.position;

        // Aims at the collider bounds centre when there is a collider, otherwise at the transform
        // position.
        Vector3 dir = target.transform.position;
        Collider col = target.GetComponentInChildren<Collider>();
        if (col)
            dir = col.bounds.center;
        if (!iAmRocketLauncher) {
            o.transform.LookAt(dir);
        } else {
            //tilt the seeker missile in the direction it has to go to start going in a nice-looking trajectory
            o.transform.up = transform.forward;
            AutoSeeker2000Behaviour asb = o.GetComponent<AutoSeeker2000Behaviour>();
            // Planes launch seekers without the upswing.
            asb.useSpecialUpswingLaunch = asb == null || !iAmPlaneToo;
        }

        // Plays only for shells carrying an argPang clip. Seekers play their own launch sound from
        // the player in Start.
        TankShellBehaviour tsb = o.GetComponent<TankShellBehaviour>();
        if(tsb != null && tsb.argPang != null)
        {
            AudioSource src = GetComponent<AudioSource>();
            src.PlayOneShot(tsb.argPang, 0.5f);
        }
    }

}
