using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

//each test plays World_1 as the start builds it; the random buildings are put away on the far side of the planet
public abstract class Round {
	protected readonly GameObject player;

	protected Round() {
		if (Resources.Load("TankShell") == null) Program.Register();
		Input.keys.Clear();
		Input.axes.Clear();
		Random.InitState(1); //the same planet and buildings in every run
		SceneManager.LoadScene("World_1");
		Run(1);
		foreach (Stompable building in All<Stompable>()) building.transform.position = Vector3.down * 500;
		player = GameObject.FindWithTag("Player");
		Run(50);
	}

	protected static void Run(int frames) {
		for (int i = 0; i < frames; i++) Engine.Frame(0.02f);
	}

	protected static T[] All<T>() => Object.FindObjectsOfType<T>();

	//runs frames until one T is live
	protected static T Await<T>() {
		for (int i = 0; i < 500 && All<T>().Length == 0; i++) Run(1);
		return All<T>().Single();
	}

	//a new fort tower from the planet's prefabs, standing upright at a point on the ground
	protected static GameObject Fort(Vector3 at) {
		GameObject prefab = GameObject.FindWithTag("Ground").GetComponent<BuildingSpawner>().prefabs.First(p => p.GetComponent<TankSpawner>());
		return (GameObject)Object.Instantiate(prefab, at, Quaternion.FromToRotation(Vector3.up, at));
	}

	//the middles of the planet's triangles in the world
	protected static Vector3[] Middles() {
		Mesh mesh = GameObject.FindWithTag("Ground").GetComponent<MeshFilter>().mesh;
		return Enumerable.Range(0, mesh.triangles.Length / 3)
			.Select(i => (mesh.vertices[mesh.triangles[3 * i]] + mesh.vertices[mesh.triangles[3 * i + 1]] + mesh.vertices[mesh.triangles[3 * i + 2]]) * (1000 / 3f)).ToArray();
	}

	//where the rough ground is highest, above Gravity's floor of 500
	protected static Vector3 Highest() => Middles().OrderBy(m => m.magnitude).Last();

	protected static Vector3 Above(Vector3 p, float height) => p.normalized * (p.magnitude + height);

	protected Vector3 feet => player.transform.position;
	protected static int hp => ScoreHandler.instance.hp;
}
