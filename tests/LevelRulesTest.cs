/*
 * Checks how Levels keeps per-level progress in PlayerPrefs under keys built from difficulty,
 * weather type, truck and level number. Each test calls Levels.init for one combination, changes
 * Level objects, calls save and reads back the stored keys, the highscore total and the
 * leaderboard. A second init reloads the list from PlayerPrefs, so it shows what was really
 * persisted.
 */
using UnityEngine;
using static Levels.TruckTypes;
using Xunit;

public class LevelRulesTest : GameTest {
	[Fact]
	public void NewLevelsWriteDefaultsAndThreeStarsCountOnce() {
		// The three-star count starts at 23 so that the steps to 24 and then 25 can be seen below.
		PlayerPrefs.SetFloat("truck_3stars", 23);
		Levels.init(Levels.LevelTypes.SNOW, TRUCK_1, Levels.Difficulty.NORMAL);
		// init writes defaults for every level of the combination: an all-zero badge string and a
		// zero score, read with -1 as the fallback to prove the key exists.
		Assert.Equal("000", PlayerPrefs.GetString("NORMAL_SNOW_TRUCK_1_2"));
		Assert.Equal(0, PlayerPrefs.GetInt("NORMAL_SNOW_TRUCK_1_Score_2", -1));
		Assert.Same(Levels.getLevel(1), Assert.Single(Levels.getLevels(), l => l.Unlocked));
		Assert.Equal(new[] { 18, 12, 55 }, new[] { Levels.getLevel(1).TimeNeed, Levels.getLevel(7).TimeNeed, Levels.getLevel(36).TimeNeed });

		Levels.Level one = Levels.getLevel(1), two = Levels.getLevel(2);
		// save returns false when nothing changed and true once a badge is earned; the parking
		// badge sets the middle character of the stored string.
		Assert.False(one.save());
		one.ParkingBadge = true;
		Assert.True(one.save());
		Assert.Equal("010", PlayerPrefs.GetString("NORMAL_SNOW_TRUCK_1_1"));
		one.SpeedBadge = one.CleanBadge = true;
		one.save();
		// Level one now has all three badges, so the count goes from 23 to 24, yet
		// truck_2_unlocked is still absent.
		Assert.Equal(24, PlayerPrefs.GetFloat("truck_3stars"));
		Assert.False(PlayerPrefs.HasKey("truck_2_unlocked"));
		two.SpeedBadge = two.ParkingBadge = two.CleanBadge = true;
		two.save();
		// The second save of the same three-badge level must not count again: the total ends at
		// 25, not 26, and only at 25 does truck_2_unlocked appear.
		two.save();
		Assert.Equal(25, PlayerPrefs.GetFloat("truck_3stars"));
		Assert.Equal(1, PlayerPrefs.GetInt("truck_2_unlocked"));

		Levels.init(Levels.LevelTypes.SNOW, TRUCK_1, Levels.Difficulty.KIDS);
		// KIDS difficulty gives level 1 a time of 36, twice the 18 it has on NORMAL.
		Assert.Equal(36, Levels.getLevel(1).TimeNeed);
		Levels.setMode(Levels.Mods.FREERIDE);
		// unlockLevel goes through a Levels instance in the loaded scene, and an empty levels
		// array is enough for it here.
		Host.Load("game", () => make<Levels>("Levels").levels = new GameObject[0]);
		Levels.setLevel(35);
		Levels.getInstance().unlockLevel();
		Assert.True(Levels.getLevel(36).Unlocked);
		Assert.Same(Levels.getLevel(36), Levels.getLevelNext());
		Levels.setLevel(36);
		Levels.getInstance().unlockLevel();
		// Level 36 is the last one, so after it there is no next level.
		Assert.Null(Levels.getLevelNext());
	}

	[Fact]
	public void ABetterScoreSwapsTheOldBestInTheTotal() {
		Levels.init(Levels.LevelTypes.NORMAL, TRUCK_2, Levels.Difficulty.NORMAL);
		Levels.Level three = Levels.getLevel(3), five = Levels.getLevel(5);
		three.Score = 80;
		three.save();
		five.Score = 420;
		five.save();
		// Total so far is 80 + 420 = 500; raising level three to 120 replaces its old best, giving
		// 500 - 80 + 120 = 540, while the cleared overall_score leaderboard receives the level
		// score 120.
		GooglePlayManager.Instance.leaderboards.Clear();
		three.Score = 120;
		three.save();
		Assert.Equal(540, PlayerPrefs.GetInt("highscore"));
		Assert.Equal(120, PlayerPrefs.GetInt("NORMAL_NORMAL_TRUCK_2_Score_3"));
		Assert.Equal(120, GooglePlayManager.Instance.leaderboards["overall_score"]);

		// After a reload, a worse score of 110 changes neither the stored best nor the total.
		Levels.init(Levels.LevelTypes.NORMAL, TRUCK_2, Levels.Difficulty.NORMAL);
		Levels.getLevel(3).Score = 110;
		Levels.getLevel(3).save();
		Assert.Equal(540, PlayerPrefs.GetInt("highscore"));
		Assert.Equal(120, PlayerPrefs.GetInt("NORMAL_NORMAL_TRUCK_2_Score_3"));
	}

	[Fact]
	public void ProgressOfOneCombinationDoesNotShowInAnother() {
		Levels.init(Levels.LevelTypes.NORMAL, TRUCK_1, Levels.Difficulty.NORMAL);
		Levels.Level one = Levels.getLevel(1);
		one.SpeedBadge = true;
		one.Score = 50;
		one.save();
		// Unlocked is set without a save call, yet the final asserts find it persisted.
		Levels.getLevel(2).Unlocked = true;
		// A change of difficulty, weather or truck alone must show none of this progress, and
		// going back to the first combination shows all of it again.
		foreach (var (type, truck, difficulty) in new[] {
			(Levels.LevelTypes.NORMAL, TRUCK_1, Levels.Difficulty.KIDS),
			(Levels.LevelTypes.RAIN, TRUCK_1, Levels.Difficulty.NORMAL),
			(Levels.LevelTypes.NORMAL, TRUCK_2, Levels.Difficulty.NORMAL) }) {
			Levels.init(type, truck, difficulty);
			Assert.False(Levels.getLevel(1).SpeedBadge || Levels.getLevel(2).Unlocked);
			Assert.Equal(0, Levels.getLevel(1).HighScore);
		}
		Levels.init(Levels.LevelTypes.NORMAL, TRUCK_1, Levels.Difficulty.NORMAL);
		Assert.True(Levels.getLevel(1).SpeedBadge && Levels.getLevel(2).Unlocked);
		Assert.Equal(50, Levels.getLevel(1).HighScore);
	}
}
