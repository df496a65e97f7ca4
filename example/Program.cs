// The start: does Unity's part through the stand-in for the Unity engine (stubs/UnityEngine). It builds the scenes
// Main and World_1 in code, then reads commands, one a line, and runs the frames they ask for.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Program {
	/// <summary>
	/// Filled by Register and read by World when World_1 loads, so Register must run before that
	/// scene is built.
	/// </summary>
	static GameObject tankPrefab, housePrefab, fortPrefab, particlesPrefab;

	public static void Main() {
		Register();
		SceneManager.LoadScene("Main");
		int frame = 0;
		// Runs until standard input ends; each line is one command and yields one status line,
		// unless it holds an unknown word.
		for (string line; (line = Console.ReadLine()) != null;) {
			// Cleared per line, so a key or axis given on one line holds only for the frames of
			// that line.
			Input.keys.Clear();
			Input.axes.Clear();
			int frames = 1;
			bool click = false;
			string unknown = null;
			// Words are tried in order: a whole number sets the frame count (the last one wins),
			// Horizontal=x or Vertical=x sets an axis, a KeyCode name presses a key, and click
			// asks for the start button; "Horizontal=-1 30" holds the axis at -1 for 30 frames.
			foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				string[] axis = word.Split('=');
				if (int.TryParse(word, out int n)) frames = n;
				else if (axis.Length == 2 && (axis[0] == "Horizontal" || axis[0] == "Vertical") && float.TryParse(axis[1], out float v)) Input.axes[axis[0]] = v;
				else if (Enum.TryParse(word, out KeyCode key)) Input.keys.Add(key);
				else if (word == "click") click = true;
				else unknown = word;
			}
			// One unknown word drops the whole line: no click, no frames and no status, though the
			// input was already cleared.
			if (unknown != null) {
				Console.WriteLine("unknown command: " + unknown);
				continue;
			}
			//in Unity the start button's onClick calls StartButtonPressed
			if (click) Object.FindObjectsOfType<StartButton>().FirstOrDefault()?.StartButtonPressed();
			// Each frame advances a fixed 0.02 seconds, and frame counts every frame since start,
			// across scene loads.
			for (int i = 0; i < frames; i++, frame++) Engine.Frame(0.02f);
			Console.WriteLine(Status(frame));
		}
	}

	static string Status(int frame) {
		string status = "frame " + frame + " scene " + SceneManager.GetActiveScene().name;
		GameObject player = GameObject.FindWithTag("Player");
		// Without an active Player-tagged object, as in the Main scene, only the frame and scene
		// are reported.
		if (!player) return status;
		Vector3 p = player.transform.position;
		// r is the distance from the planet's centre at the origin, so the start gives r 510. The
		// [0] lookups expect a manual tank and a camera wherever a player exists, as World builds
		// them together.
		return status + $" player {p} r {p.magnitude:F1} grounded {player.GetComponent<Human>().Grounded}"
			+ $" hp {ScoreHandler.instance.hp} buildings {ScoreHandler.instance.buildings} tanks {Object.FindObjectsOfType<TankAI>().Length}"
			+ $" shells {Object.FindObjectsOfType<TankShellBehaviour>().Length} missiles {Object.FindObjectsOfType<AutoSeeker2000Behaviour>().Length}"
			+ $" manual tank {Object.FindObjectsOfType<ManualTankController>()[0].transform.position}"
			+ $" camera {Vector3.Distance(Object.FindObjectsOfType<CameraController>()[0].transform.position, p):F1}";
	}

	//the prefabs, kept inactive out of the scenes, and the scenes
	public static void Register() {
		particlesPrefab = Prefab("Particles");
		particlesPrefab.AddComponent<ParticleSystem>().main.duration = 1;
		particlesPrefab.AddComponent<ParticleSystemRemover>();

		TankShellBehaviour shell = Projectile("TankShell").AddComponent<TankShellBehaviour>();
		shell.playerHitParticles = particlesPrefab.GetComponent<ParticleSystem>();
		shell.argPang = shell.playerHitSound = new AudioClip();
		AutoSeeker2000Behaviour seeker = Projectile("AutoSeeker2000").AddComponent<AutoSeeker2000Behaviour>();
		seeker.playerHitParticles = particlesPrefab.GetComponent<ParticleSystem>();
		seeker.argPang = seeker.playerHitSound = new AudioClip();

		tankPrefab = Prefab("Tank");
		Tank(tankPrefab);
		tankPrefab.tag = "Enemy";
		tankPrefab.AddComponent<Rigidbody>().isKinematic = true;
		// Child runs after Tank has scaled the body, so barrel positions are in its scaled space:
		// (-0.3, 0.5, 0.6) lies at (-3.6, 4, 9.6) from the tank's centre.
		tankPrefab.AddComponent<TankAI>().barrels = new[] { Child("Barrel", tankPrefab, new Vector3(-0.3f, 0.5f, 0.6f)), Child("Barrel", tankPrefab, new Vector3(0.3f, 0.5f, 0.6f)) };
		tankPrefab.AddComponent<DeathAnimation>().deathParticles = particlesPrefab.GetComponent<ParticleSystem>();
		tankPrefab.AddComponent<StompAnimation>();

		// The trigger box spans local y 0 to 1, so the pivot sits at the building's base and a
		// house reaches 15 units up.
		housePrefab = Building("House", new Vector3(20, 15, 20));
		fortPrefab = Building("Fort", new Vector3(25, 20, 25));
		fortPrefab.AddComponent<TankSpawner>().tankPrefab = tankPrefab;

		SceneManager.scenes["Main"] = () => new GameObject("StartButton").AddComponent<StartButton>();
		SceneManager.scenes["World_1"] = World;
	}

	static void World() {
		GameObject planet = new GameObject("Planet") { tag = "Ground", layer = LayerMask.NameToLayer("ThePlanet") };
		// The mesh has radius 0.5, so the planet's radius is 500 and the player starts 10 above
		// its top.
		planet.transform.localScale = Vector3.one * 1000;
		// 16 rings and 32 segments give 482 vertices and 960 triangles.
		planet.AddComponent<MeshFilter>().mesh = Sphere(16, 32);
		planet.AddComponent<Bergodal>();
		BuildingSpawner spawner = planet.AddComponent<BuildingSpawner>();
		spawner.prefabs = new[] { housePrefab, fortPrefab };
		spawner.numberOfBuildings = 20;

		//the giant, his pivot at his feet
		GameObject player = new GameObject("Ethan") { tag = "Player" };
		player.transform.position = new Vector3(0, 510, 0);
		player.AddComponent<Human>().animationControlsMovement = false;
		player.AddComponent<HumanController>();
		player.AddComponent<Gravity>().gravityPower = 1;
		CapsuleCollider capsule = player.AddComponent<CapsuleCollider>();
		// With center at 100 the 200-tall capsule spans y 0 to 200 above his feet.
		capsule.height = 200;
		capsule.radius = 20;
		capsule.center = new Vector3(0, 100, 0);
		player.AddComponent<AudioSource>();
		Child("Model", player, Vector3.zero).AddComponent<Animator>();
		GameObject foot = Child("Foot", player, Vector3.zero);
		// A trigger 16 by 16 wide, from 2 below his pivot to 6 above it.
		Box(foot, new Vector3(0, 2, 0), new Vector3(16, 8, 16), true);
		foot.AddComponent<EthanHitBoxTrigger>();

		new GameObject("Camera").AddComponent<CameraController>().target = player;

		GameObject game = new GameObject("Game");
		game.AddComponent<ScoreHandler>();
		game.AddComponent<InGameKeyboardHandler>();

		//two tanks ahead of him, facing him
		Object.Instantiate(tankPrefab, new Vector3(-40, 510, 150), Quaternion.AngleAxis(180, Vector3.up));
		((GameObject)Object.Instantiate(tankPrefab, new Vector3(40, 510, 150), Quaternion.AngleAxis(180, Vector3.up))).GetComponent<TankAI>().iAmRocketLauncher = true;

		// Built directly, not from a prefab: no Enemy tag, TankAI or Rigidbody, so Status does not
		// count it among the tanks.
		GameObject manualTank = new GameObject("ManualTank");
		manualTank.transform.position = new Vector3(0, 510, -150);
		Tank(manualTank);
		manualTank.AddComponent<ManualTankController>();
	}

	static GameObject Prefab(string name) {
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	//a small trigger, loaded by the scripts from Resources under its name
	static GameObject Projectile(string name) {
		GameObject projectile = Prefab(name);
		Box(projectile, Vector3.zero, Vector3.one * 2, true);
		Resources.assets[name] = projectile;
		return projectile;
	}

	static GameObject Child(string name, GameObject parent, Vector3 localPosition) {
		GameObject child = new GameObject(name);
		// Parent first, then the local position, so the position is measured in the parent's
		// scaled space.
		child.transform.SetParent(parent.transform);
		child.transform.localPosition = localPosition;
		return child;
	}

	static void Box(GameObject g, Vector3 center, Vector3 size, bool isTrigger) {
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = isTrigger;
	}

	//a tank's body, its pivot in the middle of its box
	static void Tank(GameObject tank) {
		tank.transform.localScale = new Vector3(12, 8, 16);
		Box(tank, Vector3.zero, Vector3.one, false);
		tank.AddComponent<Renderer>();
		tank.AddComponent<AudioSource>();
		tank.AddComponent<Gravity>().gravityPower = 1;
	}

	static GameObject Building(string name, Vector3 scale) {
		GameObject building = Prefab(name);
		building.tag = "Building";
		building.transform.localScale = scale;
		Box(building, new Vector3(0, 0.5f, 0), Vector3.one, true);
		building.AddComponent<Stompable>();
		return building;
	}

	//a latitude/longitude sphere of radius 0.5, its triangles clockwise seen from outside
	static Mesh Sphere(int rings, int segments) {
		// Index 0 is the top pole, then rings 1 to rings-1 of segments vertices each, ring i
		// starting at 1 + (i-1)*segments, and the bottom pole last.
		var vertices = new List<Vector3> { Vector3.up * 0.5f };
		for (int i = 1; i < rings; i++)
			for (int j = 0; j < segments; j++) {
				float lat = MathF.PI * i / rings, lon = 2 * MathF.PI * j / segments;
				vertices.Add(new Vector3(MathF.Sin(lat) * MathF.Cos(lon), MathF.Cos(lat), MathF.Sin(lat) * MathF.Sin(lon)) * 0.5f);
			}
		vertices.Add(Vector3.down * 0.5f);
		// bottom is the first index of the lowest ring: with 16 rings and 32 segments, last is 481
		// and bottom 449.
		int last = vertices.Count - 1, bottom = last - segments;
		var triangles = new List<int>();
		for (int j = 0; j < segments; j++) {
			int next = (j + 1) % segments;
			triangles.AddRange(new[] { 0, 1 + next, 1 + j, last, bottom + j, bottom + next });
			// a runs over the start of every ring but the lowest; each quad between ring a and the
			// next becomes two triangles.
			for (int a = 1; a < bottom; a += segments)
				triangles.AddRange(new[] { a + j, a + segments + next, a + segments + j, a + j, a + next, a + segments + next });
		}
		return new Mesh { vertices = vertices.ToArray(), triangles = triangles.ToArray() };
	}
}
