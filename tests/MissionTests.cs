/*
 * Checks mission progress through the menu texts and the saved prefs. At loads a fresh scene,
 * writes a mission index and progress into missionManager and runs the Cheat command, so a test
 * can start from any point. Most tests then start play with LoadSceneFromMenu, wait 0.3 seconds,
 * and set the statics that a goal watches by hand. Play.Load resets every static and deletes the
 * prefs file unless fresh is false, which is how a test checks what survives a restart.
 */
using System;
using UnityEngine;
using Xunit;

public class MissionTests {
	static GameScene At(int mission, int progress) {
		var scene = Play.Load();
		scene.missionManager.mission = mission;
		scene.missionManager.wip2 = progress;
		scene.Run("OptimizedMissionManager.Cheat");
		return scene;
	}

	[Fact]
	public void MissionJumpSetsMissionProgressAndSessions() {
		var scene = At(12, 1);
		// The menu counts from one, so index 12 reads MISSION 13; its goal takes three steps and
		// one is done.
		Assert.Equal("MISSION   13", scene.missionManager.missionIDMenuText.text);
		Assert.Equal("1 / 3", scene.missionManager.missionWipMenuText.text);
		Assert.Equal(12, PlayerPrefs.GetInt("CurrentMission"));
		Assert.Equal(1, PlayerPrefs.GetInt("WIP"));
		// The jump also sets the session count to 56, both saved and in the static.
		Assert.Equal(56, PlayerPrefs.GetInt("TotalSession"));
		Assert.Equal(56, SceneManager.totalSession);
	}

	[Fact]
	public void CompletingAMissionInPlayAdvancesAndIsSaved() {
		// Mission index 3 totals scores up to 20 and already has 19, so one scoring shot completes
		// it.
		var scene = At(3, 19);
		Assert.Equal("Score total of 20", scene.missionManager.missionDescriptionMenuText.text);
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		Assert.Contains("MissionAccomplished plays Completed", Play.Shoot(scene, hit: true, perfect: false));
		Assert.Equal(4, OptimizedMissionManager.currentMission);
		// Reloading with the prefs file kept shows the saved index 4 as MISSION 5, with that
		// mission's own goal.
		scene = Play.Load(fresh: false);
		Assert.Equal("MISSION   5", scene.missionManager.missionIDMenuText.text);
		Assert.Equal("1 Perfects in a game", scene.missionManager.missionDescriptionMenuText.text);
	}

	// Each kind, by mission number: what reaching its goal takes, set in the middle of a game.
	[Theory]
	[InlineData(0, 0, "Score 5")]
	[InlineData(1, 0, "Perfect on shot #1")]
	[InlineData(2, 0, "Survive for 10 seconds")]
	[InlineData(3, 0, "Score total of 20")]
	[InlineData(4, 0, "1 Perfects in a game")]
	[InlineData(5, 2, "Make 3 Perfects")]
	public void EachKindCompletes(int mission, int progress, string description) {
		var scene = At(mission, progress);
		Assert.Equal(description, scene.missionManager.missionDescriptionText.text);
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		// Each action stands in for a goal met in play. Mission 0 needs 5 points, mission 2 ten
		// seconds survived, and mission 3 a total of 20 from one scored shot. Missions 1, 4 and 5
		// get a scored shot at accuracy 0.8, above the 0.75 that Play.Perfect counts as perfect;
		// mission 5 already has two of its three.
		Action reach = mission switch {
			0 => () => SceneManager.score = 5,
			2 => () => OptimizedMissionManager.timePassed = 10,
			3 => () => { SceneManager.score = 20; OptimizedMissionManager.state = "Scored"; },
			_ => () => { SceneManager.score = 1; SceneManager.acuracy = 0.8f; OptimizedMissionManager.state = "Scored"; },
		};
		reach();
		// A short wait lets the game check the goal; completing it moves the saved index on by one
		// and clears WIP.
		scene.Run("wait 0.1");
		Assert.Equal(mission + 1, PlayerPrefs.GetInt("CurrentMission"));
		Assert.Equal(0, PlayerPrefs.GetInt("WIP"));
	}

	// A game that ends without the goal: only a row mission falls back.
	[Theory]
	[InlineData(9, "Score 10\n2 times in a row", 0)]
	[InlineData(23, "2 Perfects in a game\n2 times", 1)]
	public void OnlyRowMissionsFallBackWhenAGameEndsWithoutIt(int mission, string description, int progress) {
		var scene = At(mission, 1);
		Assert.Equal(description, scene.missionManager.missionDescriptionText.text);
		scene.Run("SceneManager.LoadSceneFromMenu");
		// Four seconds outlast the countdown with no shot, so the game ends at score 0. The row
		// mission drops back to 0 of 2, while the perfects mission keeps its 1.
		scene.Run("wait 4");
		Assert.Equal(progress, PlayerPrefs.GetInt("WIP"));
		Assert.Equal(progress + " / 2", scene.missionManager.missionWipMenuText.text);
	}

	[Fact]
	public void ScoreTotalAddsTheScoreOfAGameEndedByTheCountdown() {
		var scene = At(3, 0);
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		Play.Shoot(scene, hit: true);
		// Shoot raised the countdown to 10 seconds. Setting it to 3 ends the game inside the
		// 5-second wait, and the one point scored is added toward the total of 20.
		scene.sceneManager.countDownTime = 3;
		scene.Run("wait 5");
		Assert.Equal("GameOver", SceneManager.gameState);
		Assert.Equal(1, PlayerPrefs.GetInt("WIP"));
		Assert.Equal("1 / 20", scene.missionManager.missionWipMenuText.text);
	}

	[Fact]
	public void SkipWorksOncePerMission() {
		var scene = Play.Load();
		scene.Run("OptimizedMissionManager.SkipMission");
		Assert.Equal("MISSION   2", scene.missionManager.missionIDMenuText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("LevelSkipped"));
		Assert.Equal("1", scene.sceneManager.levelSkippedText.text);
		// A second skip is refused: only the SkipText animation plays, and neither the mission nor
		// the skip count moves.
		Assert.Contains("SkipText plays Skip", scene.Run("OptimizedMissionManager.SkipMission"));
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentMission"));
		Assert.Equal(1, SceneManager.levelSkipped);
	}

	[Fact]
	public void AfterTheLastMissionNothingIsChecked() {
		var scene = At(119, 0);
		// Skipping index 119 leaves index 120, which the menu shows as done with no progress; even
		// 1000 points later the index stays there.
		scene.Run("OptimizedMissionManager.SkipMission");
		Assert.Equal("COMPLETED!", scene.missionManager.missionIDMenuText.text);
		Assert.Equal("N/A", scene.missionManager.missionWipMenuText.text);
		Assert.StartsWith("Missions are done!", scene.missionManager.missionDescriptionMenuText.text);
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		SceneManager.score = 1000;
		scene.Run("wait 0.1");
		Assert.Equal(120, PlayerPrefs.GetInt("CurrentMission"));
	}

	[Fact]
	public void MissionsAndStatsScreen() {
		var scene = Play.Load();
		scene.Run("SceneManager.ShowMission");
		Assert.Equal("Mission", SceneManager.gameState);
		// The scroll starts at its top left, (0, 1). A left swipe takes it to (1, 1), the page
		// where the stats show the best score.
		Assert.Equal(Vector2.up, scene.sceneManager.missionStatsScroll.normalizedPosition);
		scene.Run("swipe left");
		scene.Run("wait 0.5");
		Assert.Equal(Vector2.one, scene.sceneManager.missionStatsScroll.normalizedPosition);
		Assert.Contains("BestScore: 0", scene.View());
		scene.Run("swipe right");
		scene.Run("wait 0.5");
		Assert.Equal(Vector2.up, scene.sceneManager.missionStatsScroll.normalizedPosition);
		scene.Run("SceneManager.HideMission");
		scene.Run("wait 0.5");
		Assert.Equal("Menu", SceneManager.gameState);
		Assert.False(scene.sceneManager.missionStatsScroll.gameObject.activeSelf);
	}
}
