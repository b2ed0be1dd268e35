/*
 * Plays levels through the GameTest helpers to check bombs, scoring and what happens when a level
 * ends: Send issues clicks and keys, Wait advances time, Place takes bombs from LevelGame, and
 * Activate makes a beam seem to land in zones. Results are read back from the menu's text and
 * stars and from PlayerProgressDM3D, whose saved state the base constructor resets before each
 * test. The End helper rebuilds level 0 from given text, forces EndLevel and sums up the outcome
 * as a string, so the scoring rules can be checked case by case without waiting for a detonation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BombTests : GameTest
{
	/// <summary>
	/// One bomb of the first type with destroy-all off, one green zone required, height 0, star
	/// points 0 0, one beam at y 0.5 and two zones at x -5 and 5; as the End cases show, activating
	/// the second zone as well turns a win into a loss.
	/// </summary>
	const string LEVEL = "bombs 1 0 0 0\ngreen 1\nheight 0\nstars 0 0\nbeam 0 0.5 0 1 1 1 0 0 0 0\nzone 0 -5 0 0 3 1 3 0\nzone 1 5 0 0 3 1 3 0\n";

	static BombClass Place(BOMB_TYPE type, float x, float y)
	{
		BombClass bomb = LevelGame.GetBombPrefabs(type);
		bomb.transform.position = new Vector3(x, y, 0);
		return bomb;
	}

	/// <summary>
	/// Calls each listed zone's OnTriggerEnter with the first beam's collider, as if that beam had
	/// fallen into it; a zone's index is its place in All&lt;ZoneClass&gt;.
	/// </summary>
	static void Activate(params int[] zones)
	{
		foreach (int i in zones) All<ZoneClass>()[i].OnTriggerEnter(BeamClass.allBeams[0].collider);
	}

	[Fact]
	public void DetonatedBombsEndTheLevelWithItsScore()
	{
		LevelGame level = PlayGame();
		BombClass bomb = Place(BOMB_TYPE.NORMAL, 0, 0.5f);
		BombClass late = Place(BOMB_TYPE.DOUBLE, 1.5f, 2.5f);
		// The default level's budget is 2 and 1 for the first two types, so placing one NORMAL and
		// one DOUBLE leaves 1 and 0.
		Assert.Equal("1", level.menu.bombCount_hor[0].text);
		Assert.Equal("0", level.menu.bombCount_hor[1].text);

		Send("click", "BUTTON_ON");
		Activate(0);
		// BUTTON_ON sets the bombs off; by 0.7 s the NORMAL one has blown and left its effect
		// object, while the DOUBLE one still counts as unexploded until the check at 1.2 s.
		Wait(0.7f);
		Assert.False(bomb.renderer.enabled);
		Assert.NotNull(Find("fx_0(Clone)"));
		Assert.True(BombClass.IsUnexplodedBombs());
		Wait(0.5f);
		Assert.False(late.renderer.enabled);
		// The two beams that held bombs are cut; the top one was in a blast's reach.
		Assert.Equal(new[] { 2, 1 }, BombClass.GetCutBendCount());

		Wait(4);
		// 1 green zone, 1 bomb left, and (4 - 3.5) / 4 of the height points.
		Assert.Equal("1625", level.menu.scores[0].text);
		// That is 1000 + 500 + 125, the full height share being 1000, since half of it is 500 in
		// the End cases; the same score is saved as the high score.
		Assert.Equal(1625, PlayerProgressDM3D.GetHighScore());
		// The End cases show default marks of 1500 for two stars and 2000 for three, so 1625 earns
		// two; GetStars takes the location and is indexed by level.
		Assert.Equal(2, PlayerProgressDM3D.GetStars(0)[0]);
		Assert.True(Find("end").active);
		Assert.Equal(new[] { true, true, false }, level.menu.stars.Select(s => s.enabled).ToArray());
	}

	[Fact]
	public void TheBoughtAirStrikeClearsTheLevelAndGivesThreeStars()
	{
		// Marks the air strike as bought so that the game scene creates its button; the base
		// constructor clears purchases again for the next test.
		DM3D_Purchase.MarkBoughtForTest(PlayerProgressDemolition.AEROBOMB);
		LevelGame level = PlayGame();
		Assert.NotNull(Find("BUTTON_AEROBOMB"));
		Send("click", "BUTTON_AEROBOMB");
		// By 3.1 s the strike has destroyed every beam and every child of the level.
		Wait(3.1f);
		Assert.Empty(BeamClass.allBeams);
		Assert.Empty(level.transform.Cast<Transform>());
		Wait(2);
		// Every green zone and the whole bomb budget count.
		Assert.Equal(3, PlayerProgressDM3D.GetStars(0)[0]);
		// The 2500 points lie above the 2000 mark for three stars.
		Assert.Equal(2500, PlayerProgressDM3D.GetHighScore());
		Assert.Equal("2500", level.menu.scores[0].text);
		Assert.All(level.menu.stars, s => Assert.True(s.enabled));
	}

	[Fact]
	public void WithoutThePurchaseTheAirStrikeButtonIsGone()
	{
		StartGame();
		// The base constructor cleared purchases, so nothing makes the button appear.
		Assert.Null(Find("BUTTON_AEROBOMB"));
		Assert.False(PlayerProgressDemolition.IsAerobombAvailable());
	}

	[Fact]
	public void RetryRebuildsTheLevelAndRestoresTheBombs()
	{
		LevelGame level = PlayGame();
		BombClass bomb = Place(BOMB_TYPE.NORMAL, 0, 0.5f);
		Send("click", "BUTTON_ON");
		// Five seconds without a win bring up the lose panel with its restart button.
		Wait(5);
		BeamClass oldBeam = BeamClass.allBeams[0];
		Send("click", "BUTTON_RESTART");
		Wait(1.5f);
		// The beam from before the restart must read as false, as a destroyed object does, and
		// four new beams and ten children replace the old level.
		Assert.False(oldBeam);
		Assert.Equal(4, BeamClass.allBeams.Count);
		Assert.Equal(10, level.transform.Cast<Transform>().Count());
		// The bomb placed before the restart is shown again at its old spot and counts as
		// unexploded, and its blast effect is gone.
		Assert.True(bomb.renderer.enabled);
		Assert.Null(Find("fx_0(Clone)"));
		Assert.True(BombClass.IsUnexplodedBombs());
		Assert.Equal("(0.00, 0.50, 0.00)", bomb.transform.position.ToString());
		Assert.True(Find("box_hor").active);
	}

	[Fact]
	public void NextGoesOnAndTheLastLevelReturnsToLevelSelect()
	{
		PlayGame();
		Send("click", "BUTTON_ON");
		// A win on level 0 followed by BUTTON_NEXT moves on to level 1 and opens its help panel.
		Activate(0);
		Wait(5);
		Send("click", "BUTTON_NEXT");
		Wait(1);
		Assert.Equal(1, PlayerProgressDM3D.GetCurrentLevel());
		Assert.True(Find("help").active);

		// From the last level, NextLevel leaves the game scene for the main menu with the level
		// select set to open, and no LevelGame remains.
		PlayerProgressDM3D.SetCurrentLevel(CONST.LEVEL_COUNT - 1);
		All<LevelGame>()[0].NextLevel();
		Assert.Equal("01_main", Application.loadedLevelName);
		Assert.True(MainMenu.openLevelSelect);
		Assert.Empty(All<LevelGame>());
	}

	[Fact]
	public void SkipRecordsASkipWhileSkipsAreLeft()
	{
		PlayGame();
		Send("click", "BUTTON_ON");
		Wait(5);
		// Skipping from the lose panel moves on to level 1 and saves level 0 of location 0 with a
		// star count of 0, the value GetStars gives a skip.
		Send("click", "BUTTON_SKIP");
		Wait(1);
		Assert.Equal(1, PlayerProgressDM3D.GetCurrentLevel());
		Assert.StartsWith("0 ", PlayerPrefs.GetString("dm3d_hol_level_statistic_0_0", ""));

		LevelGame level = All<LevelGame>()[0];
		// A new player has three skips and one was spent above, so these two reach level 3 with
		// none left, and the next call leaves the level where it is.
		level.SkipLevel();
		level.SkipLevel();
		Assert.Equal(3, PlayerProgressDM3D.GetCurrentLevel());
		Assert.Equal(0, PlayerProgressDM3D.GetSkipCount());
		level.SkipLevel();
		Assert.Equal(3, PlayerProgressDM3D.GetCurrentLevel());
	}

	[Fact]
	public void ARefusedSkipLeavesTheLosePanelUpForARetry()
	{
		LevelGame level = StartGame();
		// Using all three skips from the help panel moves to level 3, so the skip after the loss
		// is refused.
		for (int i = 0; i < 3; i++) level.SkipLevel();
		Send("click", "BUTTON_CLOSE");
		Wait(1);
		Send("click", "BUTTON_ON");
		Wait(5);
		Send("click", "BUTTON_SKIP");
		Wait(1);
		// The lose panel stays up, and BUTTON_RESTART still rebuilds the level.
		Assert.True(Find("endLoose").active);
		Assert.Equal(3, PlayerProgressDM3D.GetCurrentLevel());
		Send("click", "BUTTON_RESTART");
		Wait(1.5f);
		Assert.Null(Find("endLoose"));
		Assert.True(Find("box_hor").active);
	}

	/// <summary>
	/// Rebuilds level 0 from the text and blanks the score, so a score still blank afterwards means
	/// EndLevel showed no win; then it activates the given zones, ends the level at once and
	/// returns lose or the score followed by the number of lit stars.
	/// </summary>
	static string End(LevelGame level, string text, params int[] zones)
	{
		level.allLevels.levels[0] = new TextAsset { text = text };
		level.StartCoroutine(level.StartLevel());
		Wait(0.1f);
		level.menu.scores[0].text = "";
		Activate(zones);
		level.EndLevel();
		return level.menu.scores[0].text == "" ? "lose" : level.menu.scores[0].text + " " + level.menu.stars.Count(s => s.enabled);
	}

	[Fact]
	public void EndLevelWinsOnlyWhenEveryConditionHolds()
	{
		LevelGame level = StartGame(LEVEL);
		// 1000 for the green zone, 500 for the bomb left, half of the height points.
		Assert.Equal("2000 3", End(level, LEVEL, 0));
		Assert.Equal("lose", End(level, LEVEL));
		Assert.Equal("lose", End(level, LEVEL, 0, 1));
		// A height limit of 0.5 is broken by the beam centred at y 0.5, whose top lies above it,
		// while a limit of 0 did not stop the win; destroy-all with the bomb unused also loses.
		Assert.Equal("lose", End(level, LEVEL.Replace("height 0", "height 0.5"), 0));
		Assert.Equal("lose", End(level, LEVEL.Replace("bombs 1 0 0 0", "bombs 1 0 0 1"), 0));
		// After the last case, which activated zone 0 only, the boxes read 1 of 1 for the first
		// zone type and 0 of 1 for the second.
		Assert.Equal("1/1", level.menu.boxText[0].text);
		Assert.Equal("0/1", level.menu.boxText[1].text);
	}

	[Fact]
	public void StarsFollowTheDefaultThresholdsOrTheLevelsStarPoints()
	{
		LevelGame level = StartGame(LEVEL);
		string high = LEVEL.Replace("beam 0 0.5", "beam 0 1.5");
		// Lifting the beam by 1 cuts the height share from 500 to 0, leaving 1500 for two stars
		// under the default marks; with no bombs in the budget, 1000 gives one star.
		Assert.Equal("1500 2", End(level, high, 0));
		Assert.Equal("1000 1", End(level, high.Replace("bombs 1", "bombs 0"), 0));
		// Star points replace the defaults as the marks for two and three stars: 2000 lies between
		// 1500 and 2500 for two stars, and 1500 clears 1200 and 1400 for three.
		Assert.Equal("2000 2", End(level, LEVEL.Replace("stars 0 0", "stars 1500 2500"), 0));
		Assert.Equal("1500 3", End(level, high.Replace("stars 0 0", "stars 1200 1400"), 0));
	}

	[Fact]
	public void DestroyAllNeedsEveryBombAndHeightGivesItsShareOfPoints()
	{
		LevelGame level = StartGame(LEVEL);
		string text = LEVEL.Replace("bombs 1 0 0 0", "bombs 1 0 0 1").Replace("height 0", "height 4");
		level.allLevels.levels[0] = new TextAsset { text = text };
		level.StartCoroutine(level.StartLevel());
		Wait(0.1f);
		// Placing the only bomb uses up the whole budget, which destroy-all requires.
		Place(BOMB_TYPE.NORMAL, 3, 0);
		Activate(0);
		level.EndLevel();
		// No bomb left; (4 - 1) / 4 of the height points.
		Assert.Equal("1750", level.menu.scores[0].text);
	}
}
