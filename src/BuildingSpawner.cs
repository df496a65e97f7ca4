using UnityEngine;

public class BuildingSpawner : MonoBehaviour {
	/*
	 * Spawns the buildings, both army base (fort) and residential (town). Randomly selects which prefabs to spawn from the list
	 */
    public GameObject[] prefabs; //list of prefabs to spawn

    public int numberOfBuildings = 50; //how many buildings to spawn

    void Start() {
		//spawn buildings
        for (int i = 0; i < numberOfBuildings; i++) {
            spawn(prefabs[Mathf.FloorToInt(Random.value * prefabs.Length)]);
        }
		//initalize the building counter in scorehandler
        ScoreHandler.instance.buildings = numberOfBuildings;
    }

	/*
	 * Spawns a building
	 */
    void spawn(GameObject prefab) {
        RaycastHit hit;
		//start in a random point outside the planet
        Vector3 pos = Random.insideUnitSphere * 1000000;
		//shoot a raycast toward the globe
        Vector3 dir = (Vector3.zero - pos).normalized;
        // When the ray misses, nothing is spawned for that iteration.
        if (Physics.Raycast(pos, dir, out hit, float.MaxValue, LayerMask.GetMask("ThePlanet"))) {
			//if hits the surface, create the building at the entry point
            GameObject newObject = (GameObject)Instantiate(prefab);
			//fix the names to be "building" instead of "casa" or something
            newObject.name = "Building";
            newObject.transform.position = hit.point;
            // Up points outward from the planet centre, not along the surface normal.
            newObject.transform.up = dir * -1;
			
			//randomize scale a bit
            newObject.transform.localScale = new Vector3(
                                                 newObject.transform.localScale.x * (0.8f + 0.4f * Random.value),
                                                 newObject.transform.localScale.y * (0.8f + 0.4f * Random.value),
                                                 newObject.transform.localScale.z * (0.8f + 0.4f * Random.value));
			//set the planet as the parent
            newObject.transform.parent = gameObject.transform;
        }

    }

}
