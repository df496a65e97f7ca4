using UnityEngine;

[RequireComponent(typeof(Bounds))]
public class Stompable : MonoBehaviour {
	/*
	 * When made damaged to death, some peripheral elements become deactivated.
	*/
    private int hitpoints;
    public int maxHitpoints = 4;

    private float height;

    void Start() {
        hitpoints = maxHitpoints;

        Bounds bounds = GetComponent<Collider>().bounds;
        // Half the world-space collider height. Each stomp lowers the object by height /
        // maxHitpoints, so with 4 hitpoints four stomps sink it by half its height.
        height = bounds.size.y / 2;
    }

    void Update() {
	}
	
    public void Stomp() {
        // Stomps after death are ignored, so the building counter drops only once.
        if (hitpoints <= 0)
            return;

        transform.Translate(-Vector3.up * (height / maxHitpoints), Space.Self);

        hitpoints--;

        if (hitpoints <= 0) {
            //subtract building counter
            ScoreHandler.instance.buildings--;
            //turn off tank spawner if we're a tower
            TankSpawner ts = GetComponent<TankSpawner>();
            if (ts) {
                ts.enabled = false;
            }
        }
    }
}
