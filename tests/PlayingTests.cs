/*
 * Drives whole games. Play.Game starts one from a fresh scene; Play.Shoot steps frames until a tap
 * would hit or miss the next wheel, then taps and returns the logged text of the shot. The tests
 * cover the three-wheel layout and the line through it, hits, misses and perfect shots, the
 * countdown, the stats saved at game over, the rate-us panel and the ways out of game over.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayingTests {
	/// <summary>
	/// The positions are sorted because wheels change places in x: after one hit, wheels[1], the
	/// wheel landed on, sits at -3.
	/// </summary>
	static float[] WheelXs(GameScene scene) => scene.sceneManager.wheels.Select(w => w.transform.position.x).OrderBy(x => x).ToArray();

	[Fact]
	public void PlayShowsThreeWheelsAndTheLine() {
		var scene = Play.Game();
		var s = scene.sceneManager;
		Assert.Equal(new[] { -3f, 3f, 9f }, WheelXs(scene));
		Assert.All(s.wheels, w => Assert.InRange(w.size, 0.95f, s.maxSize));
		Assert.All(s.wheels, w => Assert.InRange(w.speed, s.minSpeed, s.maxSpeed));
		Assert.All(s.wheels, w => Assert.Contains(w.GetComponent<SpriteRenderer>().sprite, scene.themeManager.activeWheelCWSprites.Concat(scene.themeManager.activeWheelCCWSprites)));
		var line = s.lineManager.lineRenderer;
		// The line uses all five LineRenderer slots: the point wheelPos[0], the three wheel
		// centres in array order, then wheelPos[3].
		var expected = new[] { s.wheelPos[0], s.wheels[0].transform, s.wheels[1].transform, s.wheels[2].transform, s.wheelPos[3] };
		for (int i = 0; i < 5; i++) {
			Assert.Equal(expected[i].position, line.GetPosition(i));
		}
	}

	[Fact]
	public void HitScoresSticksAndSlidesOn() {
		var scene = Play.Game();
		Play.Shoot(scene, hit: true);
		scene.Run("wait 1");
		Assert.Equal(1, SceneManager.score);
		Assert.Equal("1", scene.sceneManager.scoreText.text);
		// The character rides the wheel it hit. After the one-second wait the wheels have slid
		// back to -3, 3 and 9, and the character can fire again.
		Assert.Same(scene.sceneManager.wheels[1].transform, scene.character.transform.parent);
		Assert.Equal(new[] { -3f, 3f, 9f }, WheelXs(scene));
		Assert.Equal(-3f, scene.sceneManager.wheels[1].transform.position.x);
		Assert.Equal("CanFire", CharacterManager.state);
		Play.Shoot(scene, hit: true);
		scene.Run("wait 1");
		Assert.Equal(2, SceneManager.score);
	}

	[Fact]
	public void MissFliesToTheBorderAndEndsTheGame() {
		var scene = Play.Game();
		var view = Play.Shoot(scene, hit: false);
		Assert.Contains("Explosion bursts", view);
		Assert.Contains("BoomSound plays", view);
		var p = scene.character.transform.position;
		// With the 8.89 orthographic size checked in ServiceTests and a 1080 x 1920 screen, the
		// half-width is 8.89 × 1080 / 1920 ≈ 5. These bounds are therefore the view's edges, less
		// 0.01.
		Assert.True(System.Math.Abs(p.x) >= 4.99f || System.Math.Abs(p.y) >= 8.89f);
		scene.Run("wait 1");
		Assert.Equal("GameOver", SceneManager.gameState);
		Assert.Equal("0", scene.sceneManager.scoreGameOver.text);
	}

	[Fact]
	public void PerfectShotCountsAndSavesWhereAPlainHitDoesNot() {
		var scene = Play.Game();
		Assert.Contains("HitSound plays", Play.Shoot(scene, hit: true, perfect: false));
		Assert.Equal(0, SceneManager.perfectShotCount);
		scene.Run("wait 1");
		// A perfect shot has its own sound at volume 0.75 and a flash; it is counted for this game
		// and saved.
		var view = Play.Shoot(scene, hit: true, perfect: true);
		Assert.Contains("PerfectSound plays at volume 0.75", view);
		Assert.Contains("Curtain plays Flash", view);
		Assert.Equal(1, SceneManager.perfectInAGame);
		Assert.Equal(1, PlayerPrefs.GetInt("PerfectShotCount"));
	}

	[Fact]
	public void CountdownFadesTheCharacterUntilItDies() {
		var scene = Play.Game();
		// At 1.5 seconds of play the character's alpha is partway down. At 3.3 seconds it has
		// died, and a second later the game is over.
		scene.Run("wait 1.2");
		Assert.InRange(scene.character.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.9f);
		scene.Run("wait 1.8");
		Assert.Equal("Die", CharacterManager.state);
		scene.Run("wait 1");
		Assert.Equal("GameOver", SceneManager.gameState);
	}

	[Fact]
	public void GameOverSavesStatsThatSurviveARestart() {
		var scene = Play.Game();
		Play.Shoot(scene, hit: true);
		scene.Run("wait 1");
		Play.Shoot(scene, hit: false);
		scene.Run("wait 1");
		Assert.Contains("ScoreGameOver: 1", scene.View());
		Assert.StartsWith("Perfect shots: ", scene.sceneManager.perfectCountText.text);
		// The prefs hold this one game: best 1, total 1 and one session, so the average is 1 / 1 =
		// 1.
		scene = Play.Load(fresh: false);
		Assert.Equal(1, PlayerPrefs.GetInt("HiScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalSession"));
		Assert.Equal("1", scene.sceneManager.bestScoreText.text);
		Assert.Equal("1", scene.sceneManager.averageScoreText.text);
	}

	[Fact]
	public void RateUsShowsOnSession59WithoutANewBest() {
		var scene = Play.Load();
		// Setting 58 before play makes this the 59th session. It ends by the countdown at 0, no
		// better than the best of 0, so the rate panel shows.
		SceneManager.totalSession = 58;
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 5");
		Assert.Equal("Rate", SceneManager.gameState);
		Assert.True(scene.sceneManager.rateUsAnim.gameObject.activeSelf);
		scene.Run("SceneManager.HideRateUs");
		scene.Run("SceneManager.LoadSceneFromGameOver");
		scene.Run("wait 5");
		Assert.Equal("GameOver", SceneManager.gameState);
	}

	[Fact]
	public void NewBestOnSession59SkipsRateUs() {
		var scene = Play.Load();
		SceneManager.totalSession = 58;
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		// One point beats the best of 0, so game over comes in place of the rate panel.
		Play.Shoot(scene, hit: true);
		scene.Run("wait 1");
		Play.Shoot(scene, hit: false);
		scene.Run("wait 1");
		Assert.Equal("GameOver", SceneManager.gameState);
		Assert.Equal(1, PlayerPrefs.GetInt("HiScore"));
	}

	[Fact]
	public void ReplayAndBackToMenu() {
		var scene = Play.Game();
		// Each four-second wait lets the countdown end the game, so both exits are tried from game
		// over.
		scene.Run("wait 4");
		scene.Run("SceneManager.LoadSceneFromGameOver");
		scene.Run("wait 1");
		Assert.Equal("Ready", SceneManager.gameState);
		Assert.Equal(0, SceneManager.score);
		scene.Run("wait 4");
		scene.Run("SceneManager.LoadMenuFromGameOver");
		scene.Run("wait 1");
		Assert.Equal("Menu", SceneManager.gameState);
		Assert.True(scene.sceneManager.menuObjs[0].activeSelf);
		Assert.False(scene.sceneManager.gameOverObjs[0].activeSelf);
	}
}
