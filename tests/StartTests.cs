/*
 * A fresh start shows the menu on mission 1: score 5, none done. Pressing play reaches Ready at
 * score 0, with the character on wheels[0] and the menu hidden.
 */
using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void MenuShowsFirstMissionThenPlayStartsReady() {
		var scene = Play.Load();
		Assert.Contains("MissionIDMenu: MISSION   1", scene.View());
		Assert.Equal("Score 5", scene.missionManager.missionDescriptionMenuText.text);
		Assert.Equal("0 / 1", scene.missionManager.missionWipMenuText.text);

		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 1");
		Assert.Equal("Ready", SceneManager.gameState);
		Assert.Equal(0, SceneManager.score);
		Assert.Equal("0", scene.sceneManager.scoreText.text);
		Assert.Same(scene.sceneManager.wheels[0].transform, scene.character.transform.parent);
		Assert.False(scene.sceneManager.menuObjs[0].activeSelf);
	}
}
