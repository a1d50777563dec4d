/*
 * xUnit tests that open a scene, run frames with input, then find objects by name and check
 * positions, health, clips and GUI labels. Time.deltaTime is 1/64, so frame counts are times: 64
 * is one second, 288 is 4.5 s, 384 is 6 s. A reload kills every object, so anything found before
 * it must be looked up again.
 */
using UnityEngine;
using Xunit;

// The engine stand-in is one world for the whole process: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene with Example.Open and runs frames from typed input with Example.Step.
public class JobTests
{
	/// <summary>
	/// Takes the first live object of that name; a missing name throws, so the tests call
	/// GameObject.Find where absence is what they check.
	/// </summary>
	static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, expected + " != " + actual);

	[Fact]
	public void BasicsMovesBothCubesThereAndBack()
	{
		Example.Open("basics");
		Transform a = GameObject.Find("cubeA").transform, b = GameObject.Find("cubeB").transform;
		Vector3 startA = a.position, startB = b.position, offset = new Vector3(-2f, 2f, 0f);
		// 64 frames is one second: both cubes should then be offset by (-2, 2, 0), and back at
		// their starts after one more second.
		Example.Step("64");
		Near(startA + offset, a.position);
		Near(startB + offset, b.position);
		Example.Step("64");
		Near(startA, a.position);
		Near(startB, b.position);
	}

	[Fact]
	public void SequencesRisesTurnsShrinksAndMovesOnXThenPlaysBackToItsStart()
	{
		Example.Open("sequences");
		Transform target = GameObject.Find("target").transform;
		Vector3 start = target.position;
		Example.Step("64");
		Assert.Equal(2f, target.position.y, 3);
		// Forward is compared rather than the rotation, since q and -q turn a vector alike.
		Near(Quaternion.Euler(0f, 135f, 0f) * new Vector3(0f, 0f, 1f), target.forward);
		Example.Step("64");
		Assert.Equal(0.2f, target.localScale.y, 3);
		Assert.Equal(start.x + 4f, target.position.x, 3);
		Example.Step("384");
		Near(start, target.position);
		Near(new Vector3(1f, 1f, 1f), target.localScale);
	}

	[Fact]
	public void AxisMovesItsPlayerTurnedForTheIsometricViewWhileTheModelSwaysThenSnapsBack()
	{
		Example.Open("game");
		Transform p1 = GameObject.Find("player1").transform, p2 = GameObject.Find("player2").transform;
		Vector3 start1 = p1.position, start2 = p2.position;
		// 4.5 s of Horizontal1 = 1: the expected offset is movementSpeed along x, turned 45
		// degrees about y, times 4.5.
		Example.Step("288 Horizontal1=1");
		Vector3 motion = Quaternion.Euler(0f, 45f, 0f) * new Vector3(Find<playerscript>("player1").movementSpeed, 0f, 0f);
		Near(start1 + motion * 4.5f, p1.position);
		Near(motion * (1f / motion.magnitude), p1.forward);
		Near(start2, p2.position);
		Transform model = GameObject.Find("model(Clone)").transform;
		Assert.True(model.localPosition.y > 0f && (model.up - p1.up).magnitude > 0.05f);
		Example.Step("1");
		Near(Vector3.zero, model.localPosition);
		Near(p1.up, model.up);
	}

	[Fact]
	public void FireSwingsOnceAndDamagesTheBuildingItHits()
	{
		Example.Open("game");
		destructible building = Find<destructible>("building1");
		// player1 at (40, 0, 8), turned 180 degrees, faces -z; building1's walls span z -4 to 4,
		// so their near face is 4 units ahead of it.
		Example.Step("1 Fire1");
		Assert.Equal(10f - Find<w_crowbar>("crowbar(Clone)").damage, building.health);
		Assert.Equal("hit", Find<AudioSource>("player1").clip.name);
		Assert.NotNull(GameObject.Find("hitparticle(Clone)"));
		Example.Step("1 Fire1");
		// Two one-frame swings leave 8 of 10 health, so each swing took 1.
		Assert.Equal(8f, building.health);
		Example.Step("64 Fire2");
		Assert.Null(GameObject.Find("hitparticle(Clone)"));
		Assert.Null(Find<AudioSource>("player2").clip);
		GameObject looter = GameObject.Find("looter1");
		// With looter1 on Enemies and placed between player1 and the building, a swing must leave
		// the building at 8.
		looter.layer = LayerMask.NameToLayer("Enemies");
		looter.transform.position = new Vector3(40f, 5f, 5f);
		Example.Step("1 Fire1");
		Assert.Equal(8f, building.health);
	}

	[Fact]
	public void LooterGruntsThenBreaksTheBuildingAtTheOriginAndWalksOn()
	{
		Example.Open("game");
		GameObject.Destroy(GameObject.Find("looter2"));
		Example.Step("129");
		Assert.Equal("grunt", Find<AudioSource>("looter1").clip.name);
		destructible building = Find<destructible>("building0");
		// Runs single frames, at most 400 s, until the first hit, so the frame counts below are
		// measured from that frame.
		for (int frame = 0; frame < 64 * 400 && building.health == 10f; frame++)
		{
			Engine.Run(1);
		}
		// The second hit comes 97 frames after the first (still 9 after 96, 8 after one more);
		// eight more at that pace take 8 × 97 = 776 frames.
		Example.Step("96");
		Assert.Equal(9f, building.health);
		Example.Step("1");
		Assert.Equal(8f, building.health);
		Example.Step("776");
		Assert.True(building.destroyed);
		Transform looter = GameObject.Find("looter1").transform;
		Vector3 at = looter.position;
		Example.Step("192");
		Assert.Equal(0f, building.health);
		Assert.NotEqual(at, looter.position);
	}

	[Fact]
	public void ScoreDisplayShowsPointsAddedWithACoin()
	{
		Example.Open("game");
		Assert.Contains("P1 score: 0", Example.Step("1"));
		Find<playerscript>("player1").AddPoints(5);
		string seen = Example.Step("1");
		Assert.Contains("P1 score: 5", seen);
		Assert.Contains("P2 score: 0", seen);
		Assert.Equal("coin", Find<AudioSource>("player1").clip.name);
	}

	[Fact]
	public void EscapeStartsTheSceneOver()
	{
		Example.Open("game");
		Example.Step("1 Fire1");
		Example.Step("64 Vertical1=1");
		Find<playerscript>("player1").AddPoints(5);
		// Escape parses as a KeyCode and is held; the reload runs at the end of that frame, so the
		// Finds below get rebuilt objects.
		Example.Step("1 Escape");
		Assert.Equal(0, Find<playerscript>("player1").points);
		Assert.Equal(10f, Find<destructible>("building1").health);
		Near(new Vector3(40f, 0f, 8f), GameObject.Find("player1").transform.position);
	}

	[Fact]
	public void ControllerThrottlesGruntsKeepsAPlayingClipAndAddsChaos()
	{
		Example.Open("game");
		Example.Step("64");
		gamecontroller controller = Find<gamecontroller>("gamecontroller");
		Assert.True(controller.PlayGrunt());
		Assert.False(controller.PlayGrunt());
		Example.Step("33");
		Assert.True(controller.PlayGrunt());

		AudioSource source = Find<AudioSource>("gamecontroller");
		source.clip = Find<soundbank>("soundbank").GetSound("hah");
		// The clip is 1 s long, so the source plays until exactly 64 frames on: PlayFire right
		// away keeps "hah", and after 64 frames it swaps in "firecrackle".
		source.Play();
		controller.PlayFire();
		Assert.Equal("hah", source.clip.name);
		Example.Step("64");
		controller.PlayFire();
		Assert.Equal("firecrackle", source.clip.name);

		controller.IncreaseChaos(2f);
		controller.IncreaseChaos(3f);
		Assert.Equal(5f, controller.chaos);
	}

	[Fact]
	public void SoundbankGivesAClipOfAListTheSingleClipOrOof()
	{
		Example.Open("game");
		soundbank bank = Find<soundbank>("soundbank");
		Assert.Equal("hit", bank.GetSound("hit").name);
		Assert.Equal("siren", bank.GetSound("siren").name);
		// Clip fields are lower-case, so "Hit" names none of them and the bank is expected to give
		// "oof".
		Assert.Equal("oof", bank.GetSound("Hit").name);
	}

	[Fact]
	public void BuildingIsDestroyedAtNoHealthLeftAndResetMakesItWhole()
	{
		Example.Open("game");
		// One frame first, so destructible.Start records 10 as full health; before it, Reset would
		// restore 0.
		Example.Step("1");
		destructible building = Find<destructible>("building2");
		Collider walls = Find<Collider>("building2 walls");
		building.Damage(4f);
		Assert.False(building.destroyed);
		building.Damage(6f);
		Assert.True(building.destroyed);
		Assert.False(walls.enabled);
		building.Reset();
		Assert.Equal(10f, building.health);
		Assert.False(building.destroyed);
		Assert.True(walls.enabled);
	}
}
