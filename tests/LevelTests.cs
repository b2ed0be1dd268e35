/*
 * Checks that the game scene builds a level from its text and that the level's pieces come out as
 * expected: the location's environment scenes load, beams, zones and props get their positions,
 * scales, materials and types, and the menu counters follow the bomb budget. The tests then
 * restart or advance the level to see the old objects go, feed beam colliders to zones and a deep
 * mine to count activations, and read the height plane, the materials for each location and the
 * fields the level parser fills.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
	[Fact]
	public void StartingALevelBuildsItFromItsText()
	{
		LevelGame level = StartGame();
		// The scene loaded first is passed over; location 0 then adds environment_00 and
		// environment_000.
		Assert.Equal(new[] { "environment_00", "environment_000" }, Engine.loaded.Skip(1).ToArray());
		Assert.Equal(new Vector3(0, 4, -10).ToString(), Camera.main.transform.position.ToString());

		Assert.Equal(4, BeamClass.allBeams.Count);
		BeamClass top = BeamClass.allBeams[3];
		// The top beam sits at y 3.25 with a height of 0.5, so its top is at 3.5, the value
		// HeightPlaneClass reports in a later case.
		Assert.Equal("(0.00, 3.25, 0.00)", top.transform.position.ToString());
		Assert.Equal("(4.00, 0.50, 1.00)", top.transform.localScale.ToString());
		// Material names follow beam_ then the location and a number, here location 0.
		Assert.Equal("beam_0_0", top.renderer.sharedMaterial.name);
		Assert.Equal("beam_0_1", BeamClass.allBeams[1].renderer.sharedMaterial.name);
		Assert.Equal("stone", BeamClass.allBeams[1].collider.material.name);
		Assert.True(top.rigidbody.isKinematic);

		ZoneClass[] zones = All<ZoneClass>();
		Assert.Equal(new[] { ZONE_TYPE.GREEN, ZONE_TYPE.RED }, zones.Select(z => z.type).ToArray());
		Assert.Equal("zone_1", zones[1].circleRenderer.sharedMaterial.name);
		// The second zone is turned 45 degrees about the vertical axis.
		Assert.Equal(45, zones[1].transform.localRotation.eulerAngles.y, 3);
		Assert.Equal("(3.00, 1.00, 3.00)", (zones[0].collider as BoxCollider).size.ToString());
		GameObject house = Find("house(Clone)");
		// The house is the one object the first zone destroys, and it is gone a frame after that
		// zone is activated.
		Assert.Same(house, zones[0].objectsToDestroy.Single());
		Assert.Equal("(-5.00, 0.50, 0.00)", house.transform.position.ToString());
		Assert.Equal("(0.50, 0.50, 0.50)", Find("pile(Clone)").transform.localScale.ToString());
		Assert.Equal("(1.00, 3.00, 1.00)", Find("tree(Clone)").transform.localScale.ToString());
		Assert.Equal("(0.00, 0.00, 4.00)", Find("deep_mine(Clone)").transform.position.ToString());

		Assert.Equal(new[] { 2, 1, 0, 0 }, level.menu.bombCount_hor.Select(t => int.Parse(t.text)).ToArray());
		Assert.Equal(new[] { true, true, true, false }, level.menu.buttonHelp.Select(b => b.gameObject.active).ToArray());

		// A second start leaves only the new level's objects.
		level.RetryLevel();
		Wait(0.1f);
		Assert.Equal(10, level.transform.Cast<Transform>().Count());
		level.NextLevel();
		Wait(0.5f);
		Assert.Equal(10, level.transform.Cast<Transform>().Count());
		Assert.Equal(4, BeamClass.allBeams.Count);
		Assert.Equal(2, All<ZoneClass>().Length);
	}

	[Fact]
	public void ABeamActivatesAZoneOnceAndTheCountsFollowTheTypes()
	{
		StartGame();
		ZoneClass[] zones = All<ZoneClass>();
		Collider beam = BeamClass.allBeams[0].collider;

		// A pile's collider does not count, and a second entry by the same beam is not counted
		// twice.
		zones[0].OnTriggerEnter(Find("pile(Clone)").collider);
		Assert.Equal(0, ZoneClass.GetActivatedCount().greenActivatedCount);

		zones[0].OnTriggerEnter(beam);
		zones[0].OnTriggerEnter(beam);
		zones[1].OnTriggerEnter(beam);
		AcivatedStruct count = ZoneClass.GetActivatedCount();
		Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { count.greenCount, count.greenActivatedCount, count.redCount, count.redActivatedCount });
		Wait(0.1f);
		Assert.Null(Find("house(Clone)"));

		DeepMineClass mine = All<DeepMineClass>()[0];
		// The deep mine likewise counts the same beam only once.
		mine.OnTriggerEnter(beam);
		mine.OnTriggerEnter(beam);
		Assert.Equal(1, DeepMineClass.activatedCount);
	}

	[Fact]
	public void HeightIsTheTopOfTheHighestBeam()
	{
		// With no level built, the height is 0.
		Assert.Equal(0, HeightPlaneClass.GetValue());
		StartGame();
		Assert.Equal(3.5f, HeightPlaneClass.GetValue(), 4);
	}

	[Fact]
	public void EachLocationTakesItsOwnBeamMaterials()
	{
		// Location 2 changes both the beam materials and the environment scenes.
		PlayerProgressDM3D.SetCurrentLocation(2);
		StartGame();
		Assert.Equal("beam_2_1", LevelGame.GetMaterial(1).name);
		Assert.Equal("beam_2_0", BeamClass.allBeams[0].renderer.sharedMaterial.name);
		Assert.Equal(new[] { "environment_20", "environment_200" }, Engine.loaded.Skip(1).ToArray());
		// GetMaterial follows the current location at the time of the call, without a new start.
		PlayerProgressDM3D.SetCurrentLocation(1);
		Assert.Equal("beam_1_1", LevelGame.GetMaterial(1).name);
	}

	[Fact]
	public void LevelTextSkipsCommentsAndReadsInvariantNumbers()
	{
		// The comment line and the blank line are skipped, 1.5 is read with a dot in any culture,
		// and with no beam lines no beams are built.
		LevelGame level = StartGame("# a comment\nbombs 1 2 3 1\n\ngreen 2\nheight 1.5\nstars 100 200\ncamera 1.5 2 3\n");
		// The four numbers after bombs are the green, red and yellow counts and the destroy-all
		// flag.
		Assert.Equal(new[] { 1, 2, 3 }, new[] { level.bombCountParameter.greenCount, level.bombCountParameter.redCount, level.bombCountParameter.yellowCount });
		Assert.True(level.bombCountParameter.destroyAll);
		Assert.Equal(2, level.requiredGreenZoneCount);
		Assert.Equal(1.5f, level.heightParameter);
		Assert.Equal(new[] { 100, 200 }, level.starPoints);
		Assert.Equal("(1.50, 2.00, 3.00)", level.cameraStartPosition.ToString());
		Assert.Empty(BeamClass.allBeams);
	}
}
