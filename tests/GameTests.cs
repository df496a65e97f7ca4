using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : Round {
	[Fact]
	public void StartButtonLoadsWorld() {
		SceneManager.LoadScene("Main");
		All<StartButton>().Single().StartButtonPressed();
		Assert.Equal("World_1", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void EscapeGoesBackToMain() {
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame(0.01f); //a frame too short for a fixed step
		Assert.Equal("Main", SceneManager.GetActiveScene().name);
	}
}

public class PlanetTests : Round {
	[Fact]
	public void PlanetIsRoughAndItsColliderIsTheRoughMesh() {
		GameObject planet = GameObject.FindWithTag("Ground");
		Mesh mesh = planet.GetComponent<MeshFilter>().mesh;
		float[] radii = mesh.vertices.Select(v => v.magnitude).ToArray();
		Assert.True(radii.Max() - radii.Min() > 0.001f);
		Assert.Same(mesh, planet.GetComponent<MeshCollider>().sharedMesh);

		Vector3 middle = Middles()[0];
		Assert.True(planet.GetComponent<Collider>().Raycast(new Ray(middle * 2, -middle), out RaycastHit hit, 2000));
		Assert.True(Vector3.Distance(middle, hit.point) < 0.01f);
	}

	[Fact]
	public void BuildingsStandUprightOnThePlanet() {
		SceneManager.LoadScene("World_1");
		Run(1);
		Stompable[] buildings = All<Stompable>();
		Assert.Equal(20, buildings.Length);
		Assert.Equal(20, ScoreHandler.instance.buildings);
		Assert.Contains(buildings, b => b.GetComponent<TankSpawner>());
		Assert.Contains(buildings, b => !b.GetComponent<TankSpawner>());
		Assert.True(buildings.Select(b => b.transform.localScale.y).Distinct().Count() > 1);
		GameObject planet = GameObject.FindWithTag("Ground");
		foreach (Stompable b in buildings) {
			Vector3 at = b.transform.position;
			Assert.Equal("Building", b.gameObject.name);
			Assert.Same(planet.transform, b.transform.parent);
			Assert.True(Vector3.Angle(b.transform.up, at) < 0.5f);
			Assert.True(planet.GetComponent<Collider>().Raycast(new Ray(at * 2, -at), out RaycastHit ground, 2000));
			Assert.True(Vector3.Distance(at, ground.point) < 0.1f);
		}
	}

	[Fact]
	public void GravityLetsThingsSinkOntoTheGroundAndNoDeeperThan500() {
		Transform tank = All<ManualTankController>().Single().transform;
		tank.position = Above(Highest(), 30);
		Run(50);
		Assert.Equal(Highest().magnitude + 4, tank.position.magnitude, 0.1f);

		tank.position = tank.position.normalized * 300;
		Run(1);
		Assert.True(tank.position.magnitude >= 499);

		Rigidbody body = All<TankAI>()[0].GetComponent<Rigidbody>();
		body.isKinematic = false;
		Run(1);
		Assert.Equal(1, Vector3.Dot(body.velocity, -body.transform.position.normalized), 0.01f);
	}

	[Fact]
	public void CameraStaysAboveThePlayerLookingAtHim() {
		Input.axes["Vertical"] = 1;
		Run(50);
		Transform camera = All<CameraController>().Single().transform;
		Assert.True(camera.position.magnitude > feet.magnitude + 100);
		Assert.True(Vector3.Angle(camera.position, feet) < 45);
		Assert.True(Vector3.Angle(camera.forward, feet - camera.position) < 0.5f);
	}

	[Fact]
	public void ParticlesRemoveThemselvesAfterTheirDuration() {
		Object particles = Object.Instantiate(All<TankAI>()[0].GetComponent<DeathAnimation>().deathParticles);
		Run(45);
		Assert.True(particles);
		Run(10);
		Assert.False(particles);
	}
}

public class GiantTests : Round {
	Human human => player.GetComponent<Human>();

	[Fact]
	public void WalksAndRunsOneAndAHalfTimesFaster() {
		Vector3 start = feet;
		Input.axes["Vertical"] = 1;
		Run(25);
		Assert.InRange(Vector3.Distance(start, feet), 45, 55);
		start = feet;
		Input.keys.Add(KeyCode.LeftShift);
		Run(25);
		Assert.InRange(Vector3.Distance(start, feet), 70, 80);
		Assert.True(Vector3.Angle(player.transform.up, feet) < 0.5f);
	}

	[Fact]
	public void TurnsOnTheSpot() {
		Vector3 start = feet, forward = player.transform.forward;
		Input.axes["Horizontal"] = 1;
		Run(25);
		Assert.InRange(Vector3.Angle(forward, player.transform.forward), 45, 55);
		Assert.True(Vector3.Distance(start, feet) < 1);
	}

	[Fact]
	public void JumpsAndComesBackDown() {
		player.transform.position = Highest();
		Run(50);
		float ground = feet.magnitude;
		Input.keys.Add(KeyCode.Space);
		Run(25);
		Assert.True(feet.magnitude > ground + 15);
		Assert.False(human.Grounded);
		Assert.False(player.GetComponentInChildren<Animator>().GetBool("OnGround"));
		Run(50);
		Assert.True(human.Grounded);
		Assert.Equal(ground, feet.magnitude, 1f);
	}

	[Fact]
	public void CrouchHalvesTheCapsuleUntilReleased() {
		CapsuleCollider capsule = player.GetComponent<CapsuleCollider>();
		Input.keys.Add(KeyCode.LeftControl);
		Run(5);
		Assert.Equal((100f, 50f), (capsule.height, capsule.center.y));
		Input.keys.Clear();
		Run(1);
		Assert.Equal((200f, 100f), (capsule.height, capsule.center.y));
	}

	[Fact]
	public void CannotWalkInsideABuilding() {
		All<Stompable>()[0].transform.position = feet;
		Vector3 start = feet;
		Input.axes["Vertical"] = 1;
		Run(25);
		Assert.True(Vector3.Distance(start, feet) < 1);
	}
}

public class TankTests : Round {
	TankAI tank => All<TankAI>()[0];

	static float Apart(Transform a, Transform b) => Vector3.Angle(a.position, b.position) * MathF.PI / 180 * b.position.magnitude;

	//puts a tank on the ground that far from the player along his forward (or behind him), facing him
	void Face(TankAI t, float distance) {
		Vector3 at = Above(feet + player.transform.forward * distance, 4);
		t.transform.rotation = Quaternion.LookRotation(feet - at, at);
		t.transform.position = at;
	}

	[Fact]
	public void TankSettlesUprightAndDrivesInToStopDistance() {
		All<TankAI>()[1].gameObject.SetActive(false);
		Face(tank, 150);
		tank.transform.position = Above(tank.transform.position, 20);
		Run(150);
		Assert.InRange(tank.transform.position.magnitude, 495, 510);
		Assert.True(Vector3.Angle(tank.transform.up, tank.transform.position) < 0.5f);
		Assert.InRange(Apart(tank.transform, player.transform), tank.backupDistance, tank.stopDistance);
	}

	[Fact]
	public void TankBacksUpWhenThePlayerComesTooClose() {
		Face(tank, 18);
		Run(10);
		Assert.InRange(Apart(tank.transform, player.transform), tank.backupDistance - 0.5f, tank.backupDistance + 1);
	}

	[Fact]
	public void BlockedTankTurnsAside() {
		Face(tank, 150);
		Transform building = All<Stompable>()[0].transform;
		building.position = Above(tank.transform.position + tank.transform.forward * 15, -4);
		building.rotation = tank.transform.rotation;
		Run(1);
		Vector3 forward = tank.transform.forward;
		float apart = Apart(tank.transform, player.transform);
		Run(5);
		Assert.Equal(apart, Apart(tank.transform, player.transform), 1f);
		Assert.True(Vector3.Angle(forward, tank.transform.forward) > 15);
	}

	[Fact]
	public void TanksFireShellsAndMissilesLoadedFromResources() {
		Assert.Same(Resources.Load("TankShell"), tank.missilePrefab);
		Assert.Same(Resources.Load("AutoSeeker2000"), All<TankAI>()[1].missilePrefab);
		Face(tank, 45);
		Face(All<TankAI>()[1], -45);
		bool shell = false, missile = false;
		for (int i = 0; i < 150; i++, Run(1)) {
			shell |= All<TankShellBehaviour>().Length > 0;
			missile |= All<AutoSeeker2000Behaviour>().Length > 0;
		}
		Assert.True(shell && missile && hp < 100);
	}
}

public class ProjectileTests : Round {
	public ProjectileTests() {
		foreach (TankAI t in All<TankAI>()) t.enabled = false;
	}

	Object Launch(string name, Vector3 from, Vector3 to) =>
		Object.Instantiate(Resources.Load(name), from, Quaternion.LookRotation(to - from, from));

	[Fact]
	public void MissileSwingsUpFirstUnlessItsTankIsAPlane() {
		TankAI rocketTank = All<TankAI>()[1];
		rocketTank.enabled = rocketTank.iAmPlaneToo = true;
		Assert.False(Await<AutoSeeker2000Behaviour>().useSpecialUpswingLaunch);

		Vector3 from = Above(feet + player.transform.forward * 150, 5);
		var missile = (GameObject)Launch("AutoSeeker2000", from, from);
		missile.transform.up = feet - from;
		Run(25);
		Assert.True(Vector3.Angle(missile.transform.up, missile.transform.position) < 10);
	}

	[Fact]
	public void MissileHomesOnThePlayerAndHurtsHim() {
		var missile = (GameObject)Launch("AutoSeeker2000", Above(feet + player.transform.forward * 100, 5), feet);
		missile.GetComponent<AutoSeeker2000Behaviour>().useSpecialUpswingLaunch = false;
		for (int i = 0; i < 100 && missile; i++) Run(1);
		Assert.Equal(95, hp);
		Assert.NotEmpty(All<ParticleSystemRemover>());
	}

	[Fact]
	public void ShellFliesStraightWhereTheTankAimedAndHurtsThePlayer() {
		All<TankAI>()[0].enabled = true;
		Transform shell = Await<TankShellBehaviour>().transform;
		Vector3 from = shell.position, forward = shell.forward;
		Run(2);
		Assert.True(Vector3.Angle(forward, shell.position - from) < 0.1f);
		Assert.Equal(forward, shell.forward);
		for (int i = 0; i < 100 && shell; i++) Run(1);
		Assert.Equal(95, hp);
	}

	[Fact]
	public void ShellsAndMissilesAreGoneOnABuildingOrAfterTheirLifetime() {
		Transform building = All<Stompable>()[0].transform;
		Vector3 far = Vector3.right * 800;
		foreach (string name in new[] { "TankShell", "AutoSeeker2000" }) {
			Object hitting = Launch(name, building.position + building.up * 5, feet);
			Object flying = Launch(name, far, far * 2);
			Run(1);
			Assert.False(hitting);
			Run(90);
			Assert.True(flying);
			Run(20);
			Assert.False(flying);
		}
	}
}
