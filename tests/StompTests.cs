using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class StompTests : Round {
	TankAI tank => All<TankAI>()[0];

	[Fact]
	public void FootComingDownOnATankStompsIt() {
		TankAI stomped = tank;
		stomped.enabled = false;
		stomped.transform.position = Above(feet, 4);
		player.transform.position = Above(feet, 30);
		Run(40);
		Assert.True(stomped.GetComponent<StompAnimation>().enabled);
		Assert.False(stomped.GetComponent<DeathAnimation>().enabled);
		Assert.False(stomped.GetComponent<Collider>().enabled);
		Assert.True(stomped.transform.localScale.y < 1);
		Run(250);
		Assert.False(stomped);
	}

	[Fact]
	public void WalkingIntoATankKicksIt() {
		TankAI kicked = tank;
		kicked.transform.position = Above(feet + player.transform.forward * 40, 4);
		Input.axes["Vertical"] = 1;
		Run(50);
		Assert.False(kicked.enabled);
		Assert.True(kicked.GetComponent<DeathAnimation>().enabled);
		Assert.False(kicked.GetComponent<StompAnimation>().enabled);
		Assert.True(Vector3.Dot(kicked.GetComponent<Rigidbody>().velocity, player.transform.forward) > 100);
		Run(250);
		Assert.False(kicked);
	}

	[Fact]
	public void EachStompSinksABuildingAQuarterAndTheLastStopsTheFort() {
		Vector3 up = feet.normalized, ground = feet;
		GameObject fort = Fort(ground);
		float quarter = fort.GetComponent<Collider>().bounds.size.y / 2 / 4;
		for (int i = 0; i < 5; i++) {
			float before = fort.transform.position.magnitude;
			player.transform.position = ground + up * 60;
			Run(1);
			player.transform.position = ground + up * 10;
			Run(1);
			Assert.Equal(i < 4 ? quarter : 0, before - fort.transform.position.magnitude, 0.01f);
		}
		Assert.Equal(19, ScoreHandler.instance.buildings);
		Assert.False(fort.GetComponent<TankSpawner>().enabled);
	}

	[Fact]
	public void FortSendsTanksUntilItIsTurnedOff() {
		GameObject fort = Fort(feet);
		TankSpawner spawner = fort.GetComponent<TankSpawner>();
		spawner.spawnInterval = 1;
		int tanks = All<TankAI>().Length;
		Run(60);
		Assert.Equal(tanks + 1, All<TankAI>().Length);
		Transform sent = All<TankAI>().Last().transform;
		Assert.True(Vector3.Distance(sent.position, fort.transform.position) < 60);
		Assert.InRange(sent.position.magnitude, 495, 510);
		spawner.enabled = false;
		Run(60);
		Assert.Equal(tanks + 1, All<TankAI>().Length);
	}

	[Fact]
	public void RoundEndsAtZeroHpOrWithNoBuildingLeft() {
		ScoreHandler.instance.hp = 0;
		Run(1);
		Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		UnityEngine.SceneManagement.SceneManager.LoadScene("World_1");
		Run(1);
		ScoreHandler.instance.buildings = 0;
		Run(1);
		Assert.Equal("Main", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ManualTankDrivesTurnsAndStaysUpright() {
		Transform manual = All<ManualTankController>().Single().transform;
		Vector3 start = manual.position, forward = manual.forward;
		Input.axes["Vertical"] = 1;
		Run(25);
		Assert.InRange(Vector3.Distance(start, manual.position), 90, 110);
		Assert.True(Vector3.Dot(manual.position - start, forward) > 90);
		Assert.True(Vector3.Angle(manual.up, manual.position) < 0.5f);
		Input.axes["Vertical"] = 0;
		Input.axes["Horizontal"] = 1;
		forward = manual.forward;
		Run(25);
		Assert.Equal(25, Vector3.Angle(forward, manual.forward), 1f);
	}
}
