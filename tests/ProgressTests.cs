/*
 * Checks PlayerProgressDM3D and LevelStatistic without playing a level: Result records an outcome
 * as LevelGame does, by setting the location and level and then calling EndLevel. The cases read
 * back what was saved to PlayerPrefs after an engine reset, and check the statistic's text form
 * and merging, the skip count, star totals, the 45 and 85 star marks for locations, achievements
 * and the run of wins.
 */
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
	/// <summary>
	/// Uses a time of 2.0 and zeroed arrays of 2, 3 and 3 entries; the saved text lists these after
	/// the stars and the points.
	/// </summary>
	static LevelStatistic Stat(STAR_COUNT stars, int points = 0)
	{
		return new LevelStatistic(stars, points, 2.0f, new int[2], new int[3], new int[3]);
	}

	// Records a result at the given place, as LevelGame does at a level's end.
	static void Result(int location, int level, STAR_COUNT stars, int points = 0)
	{
		PlayerProgressDM3D.SetCurrentLocation(location);
		PlayerProgressDM3D.SetCurrentLevel(level);
		PlayerProgressDM3D.EndLevel(Stat(stars, points));
	}

	[Fact]
	public void AResultIsSavedAndReadBackAfterARestart()
	{
		Result(1, 4, STAR_COUNT.TWO, 2500);
		PlayerProgressDM3D.LoseLevel(3);
		// A level of LEVEL_COUNT and a location of -1 are set after the result, yet level 4 and
		// location 1 are read back after the reset.
		PlayerProgressDM3D.SetCurrentLevel(CONST.LEVEL_COUNT);
		PlayerProgressDM3D.SetCurrentLocation(-1);

		// The reset makes the values come back from the PlayerPrefs file, as they would after a
		// restart.
		Engine.Reset();
		Assert.Equal(1, PlayerProgressDM3D.GetCurrentLocation());
		Assert.Equal(4, PlayerProgressDM3D.GetCurrentLevel());
		Assert.Equal(2500, PlayerProgressDM3D.GetHighScore());
		Assert.Equal(2, PlayerProgressDM3D.GetStars(1)[4]);
		Assert.Equal("2 2500 2 0 0 0 0 0 0 3 0", PlayerPrefs.GetString("dm3d_hol_level_statistic_1_4", ""));
	}

	[Fact]
	public void LevelStatisticReadsWhatItWritesAndKeepsTheBest()
	{
		// Empty text gives a locked level with 0 points.
		LevelStatistic empty = new LevelStatistic("");
		Assert.Equal(STAR_COUNT.LOCKED, empty.starCount);
		Assert.Equal(0, empty.points);

		LevelStatistic best = new LevelStatistic(STAR_COUNT.THREE, 3000, 2.5f, new[] { 1, 2 }, new[] { 3, 4, 5 }, new[] { 6, 7, 8 });
		Assert.Equal(best.ToString(), new LevelStatistic(best.ToString()).ToString());

		// A one-star result beats the locked one, so Update returns true; a skip does not, yet the
		// first array still ends as 5 1, the larger of 5 and 1 and of 0 and 1.
		Assert.True(empty.Update(new LevelStatistic(STAR_COUNT.ONE, 1000, 2, new[] { 5, 0 }, new int[3], new int[3])));
		Assert.False(empty.Update(new LevelStatistic(STAR_COUNT.SKIP, 1000, 2, new[] { 1, 1 }, new int[3], new int[3])));
		Assert.Equal("1 1000 2 5 1 0 0 0 0 0 0", empty.ToString());
	}

	[Fact]
	public void SkipsAreCountedFromTheLevelsBefore()
	{
		// A new player has three skips.
		Assert.Equal(3, PlayerProgressDM3D.GetSkipCount());
		Result(0, 0, STAR_COUNT.SKIP);
		Result(0, 1, STAR_COUNT.ONE);
		Result(0, 2, STAR_COUNT.SKIP);
		PlayerProgressDM3D.SetCurrentLevel(3);
		// At level 3, with skips on levels 0 and 2, one is left.
		Assert.Equal(1, PlayerProgressDM3D.GetSkipCount());
		PlayerProgressDM3D.SetCurrentLevel(1);
		// Level 1, which holds a one-star result, and the last level both give -1 rather than a
		// count.
		Assert.Equal(-1, PlayerProgressDM3D.GetSkipCount());
		PlayerProgressDM3D.SetCurrentLevel(CONST.LEVEL_COUNT - 1);
		Assert.Equal(-1, PlayerProgressDM3D.GetSkipCount());
		PlayerProgressDM3D.SetCurrentLevel(5);
		Assert.Equal(0, PlayerProgressDM3D.GetSkipCount());
		Result(0, 3, STAR_COUNT.SKIP);
		Result(0, 4, STAR_COUNT.SKIP);
		PlayerProgressDM3D.SetCurrentLevel(5);
		// Two more skips, on levels 3 and 4, leave the count at level 5 at 0.
		Assert.Equal(0, PlayerProgressDM3D.GetSkipCount());
	}

	[Fact]
	public void StarsCountSuperAsThreeAndShowOnlyTheFirstLockedLevel()
	{
		Result(0, 0, STAR_COUNT.SUPER);
		Result(0, 1, STAR_COUNT.SKIP);
		Result(0, 2, STAR_COUNT.TWO);
		// SUPER reads as 3 and a skip as 0; level 3, after the last result, reads 0, while level 4
		// reads -1 as locked.
		Assert.Equal(new[] { 3, 0, 2, 0, -1 }, PlayerProgressDM3D.GetStars(0)[0..5]);
		// Stars add up to 3 + 0 + 2 = 5, and two levels count, the skipped one not among them.
		Assert.Equal(5, PlayerProgressDM3D.GetLocationStars(0));
		Assert.Equal(2, PlayerProgressDM3D.GetLocationLevels(0));
		Assert.Equal(5, PlayerProgressDM3D.GetAllStars());
	}

	[Fact]
	public void LocationsAreEarnedAt45And85StarsAndOpenedByHand()
	{
		// Fifteen three-star levels give 45 stars, enough for location 1 to be earned but not
		// opened until UnlockLocation; location 2 needs 85.
		for (int level = 0; level < 15; level++) Result(0, level, STAR_COUNT.THREE);
		Assert.True(PlayerProgressDM3D.MustLocationUnlock(1));
		Assert.False(PlayerProgressDM3D.IsLocationUnlock(1));
		Assert.False(PlayerProgressDM3D.MustLocationUnlock(2));
		PlayerProgressDM3D.UnlockLocation(1);
		Assert.True(PlayerProgressDM3D.IsLocationUnlock(1));
		Assert.False(PlayerProgressDM3D.MustLocationUnlock(1));

		// 45 + 13 × 3 = 84 falls one short of 85; the fourteenth level brings the total to 87.
		for (int level = 0; level < 13; level++) Result(1, level, STAR_COUNT.THREE);
		Assert.False(PlayerProgressDM3D.MustLocationUnlock(2));
		Result(1, 13, STAR_COUNT.THREE);
		Assert.True(PlayerProgressDM3D.MustLocationUnlock(2));
		Assert.True(PlayerProgressDM3D.IsLocationUnlock(1));
		Assert.True(PlayerProgressDM3D.IsLocationUnlock(0));
	}

	[Fact]
	public void AchievementsUnlockAtTheirThresholdsAndAreSaved()
	{
		Result(0, 0, STAR_COUNT.THREE);
		Result(0, 1, STAR_COUNT.THREE);
		// Two wins unlock TheFirstStep and three unlock Novice, but not yet Amateur.
		Assert.True(PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.TheFirstStep));
		Assert.False(PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.Novice));
		Result(0, 2, STAR_COUNT.THREE);
		Assert.True(PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.Novice));
		Assert.False(PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.Amateur));

		// The walk in Update marks each new achievement handled, one index a frame.
		for (int i = 0; i <= (int)ACHIEVEMENT.Count * 2; i++) Engine.Step(0.1f);
		Result(0, 3, STAR_COUNT.ONE);
		// dm3d_hol_ach holds one character per achievement at its enum index; Novice's reads 2
		// once the walk has handled it and another result has been saved.
		Assert.Equal("2", PlayerPrefs.GetString("dm3d_hol_ach", "").Substring((int)ACHIEVEMENT.Novice, 1));

		Engine.Reset();
		// The unlock survives the reset.
		Assert.True(PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.Novice));
	}

	[Fact]
	public void ALossBreaksTheRunOfWinsInARow()
	{
		// The run lives for the session, so earlier wins are cleared first.
		PlayerProgressDM3D.GetCurrentLevel();
		PlayerProgressDM3D.LoseLevel(0);
		Result(1, 0, STAR_COUNT.ONE);
		Result(1, 1, STAR_COUNT.ONE);
		PlayerProgressDM3D.LoseLevel(0);
		Result(1, 3, STAR_COUNT.ONE);
		Result(1, 4, STAR_COUNT.ONE);
		Assert.False(PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.LuckyStiff));
		// Two wins after the second loss were not enough; the third in a row unlocks LuckyStiff.
		Result(1, 5, STAR_COUNT.ONE);
		Assert.True(PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.LuckyStiff));
		// A win without bombs in location 1.
		Assert.True(PlayerProgressDM3D.IsAchievementUnlock(ACHIEVEMENT.Destroyer));
	}
}
