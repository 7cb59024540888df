/*
 * Checks the services around play, read from the log text each command returns: ads, the
 * remove-ads purchase, the leaderboard, sharing, the browser links and how the start fits the
 * camera. EndWith starts a game, sets the score by hand and waits 4.5 seconds, past the countdown,
 * so the game ends on that score. ContinuePopup uses it with 10 points to reach the continue
 * offer.
 */
using UnityEngine;
using Xunit;

public class ServiceTests {
	// A game that ends by the countdown with the given score.
	static string EndWith(GameScene scene, int score) {
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		SceneManager.score = score;
		return scene.Run("wait 4.5");
	}

	static GameScene ContinuePopup() {
		var scene = Play.Load();
		EndWith(scene, 10);
		Assert.True(scene.sceneManager.popupAnim.gameObject.activeSelf);
		return scene;
	}

	[Fact]
	public void StartFitsTheScreenAndStartsTheServices() {
		var scene = Play.Load();
		// A first game saves a best of 3, so the restart with the prefs kept has a score to
		// report.
		EndWith(scene, 3);
		scene = Play.Load(fresh: false);
		var view = scene.View();
		Assert.Contains("[ads] interstitial cached", view);
		Assert.Contains("[store] started with 1 good", view);
		Assert.Contains("[leaderboard] score reported: 3", view);
		// 8.89 is 5 × 1920 / 1080, the half-height that gives a half-width of 5 on the 1080 x 1920
		// stub screen. It is compared to two decimal places.
		Assert.Equal(8.89f, PlayerLoop.objects.Find(o => o.name == "Camera").GetComponent<Camera>().orthographicSize, 2);
		Assert.Equal(750f, PlayerLoop.objects.Find(o => o.name == "Logo").transform.localPosition.y);
		Assert.True(scene.iapManager.removeAdsButton.gameObject.activeSelf);
		Assert.Equal("MusicOn", scene.soundManager.musicMenu.sprite.name);
	}

	[Theory]
	[InlineData(0, 10, true)]
	[InlineData(0, 9, false)]
	[InlineData(20, 14, true)]
	[InlineData(20, 13, false)]
	public void ContinuePopupNeedsTenPointsAndSeventyPercentOfTheBest(int best, int score, bool popup) {
		// The rows mark the rule's bounds. With no best, 10 points is the least that offers the
		// popup. With a best of 20, 14 points (70%) does and 13 does not. While the popup shows,
		// the state is Ready.
		var scene = Play.Load();
		PlayerPrefs.SetInt("HiScore", best);
		EndWith(scene, score);
		Assert.Equal(popup, scene.sceneManager.popupAnim.gameObject.activeSelf);
		Assert.Equal(popup ? "Ready" : "GameOver", SceneManager.gameState);
	}

	[Fact]
	public void FinishedVideoContinuesWithTheScore() {
		var scene = ContinuePopup();
		// With no outcome set, the video finishes. Play resumes at Ready with the 10 points kept,
		// and once the countdown ends this game, startScore is 0 again.
		scene.Run("AdsManager.ShowRewardVideo");
		Assert.Equal("Ready", SceneManager.gameState);
		Assert.Equal(10, SceneManager.score);
		Assert.Equal("10", scene.sceneManager.scoreText.text);
		Assert.True(scene.sceneManager.root.gameObject.activeSelf);
		scene.Run("wait 4");
		Assert.Equal("GameOver", SceneManager.gameState);
		Assert.Equal(0, SceneManager.startScore);
	}

	[Fact]
	public void FailedVideoShowsFeedbackThenGameOver() {
		var scene = ContinuePopup();
		// The video command sets how the next reward video ends. Failed shows a feedback panel
		// first, then game over with the 10 points.
		scene.Run("video Failed");
		scene.Run("AdsManager.ShowRewardVideo");
		scene.Run("wait 0.5");
		Assert.True(scene.sceneManager.popupFeedbackAnim.gameObject.activeSelf);
		scene.Run("SceneManager.HidePopupFeedback");
		scene.Run("wait 1");
		Assert.Equal("GameOver", SceneManager.gameState);
		Assert.Equal("10", scene.sceneManager.scoreGameOver.text);
	}

	[Fact]
	public void SkippedVideoOrDeclineEndsTheGame() {
		var scene = ContinuePopup();
		scene.Run("video Skipped");
		scene.Run("AdsManager.ShowRewardVideo");
		scene.Run("wait 1");
		Assert.Equal("GameOver", SceneManager.gameState);
		Assert.Equal(0, SceneManager.startScore);
		scene = ContinuePopup();
		scene.Run("SceneManager.HidePopup");
		scene.Run("wait 1");
		Assert.Equal("GameOver", SceneManager.gameState);
		Assert.False(scene.sceneManager.popupAnim.gameObject.activeSelf);
	}

	[Theory]
	[InlineData(6, 20, false)]
	[InlineData(7, 19, false)]
	[InlineData(7, 20, true)]
	public void InterstitialAfterSevenSessionsAndTwentyPoints(int sessions, int points, bool shown) {
		var scene = Play.Load();
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		// The counters are set during play, before the countdown ends the game at 0 points. The
		// rows show that an ad needs 7 sessions and 20 points. Showing one zeroes both counters;
		// otherwise they keep their values. An interstitial is loaded afterwards in every row.
		SceneManager.sessionSinceLastAds = sessions;
		SceneManager.scoreSinceLastAds = points;
		var view = scene.Run("wait 4");
		Assert.Equal(shown, view.Contains("[ads] interstitial YOUR_ADMOB_INTERSTITIAL_UNIT_ID shown"));
		Assert.Equal(shown ? 0 : sessions, SceneManager.sessionSinceLastAds);
		Assert.Equal(shown ? 0 : points, SceneManager.scoreSinceLastAds);
		Assert.True(scene.adsManager.interstitial.IsLoaded());
	}

	[Fact]
	public void UnpaidStoreKeepsTheButtonAndRestoreFails() {
		var scene = Play.Load();
		// With a balance of 0 the purchase does not complete, so the button stays and nothing is
		// saved. Restoring plays the Success trigger while its text reads failed.
		Assert.Contains("not completed", scene.Run("IAPManager.PurchaseRemoveAds"));
		scene.Run("wait 1");
		Assert.True(scene.iapManager.removeAdsButton.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
		Assert.Contains("RestoreText plays Success", scene.Run("IAPManager.RestorePurchases"));
		Assert.Equal("RESTORE   FAILED!", scene.iapManager.restoreTextAnim.GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void PaidRemoveAdsHidesTheButtonAndTheAds() {
		var scene = Play.Load();
		Play.Balance(1);
		// Play.Balance(1) grants the item, and half a second lets the game see it, hide the button
		// and save RemoveAds.
		scene.Run("wait 0.5");
		Assert.False(scene.iapManager.removeAdsButton.gameObject.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("RemoveAds"));
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		SceneManager.sessionSinceLastAds = 7;
		SceneManager.scoreSinceLastAds = 20;
		// Even at both ad thresholds no interstitial shows, and the next start caches none.
		Assert.DoesNotContain("interstitial YOUR", scene.Run("wait 4"));
		Assert.DoesNotContain("interstitial cached", Play.Load(fresh: false).View());
	}

	[Fact]
	public void LeaderboardOpensFromMenuAndGameOverOnly() {
		var scene = Play.Load();
		Assert.Contains("[leaderboard] shows", scene.Run("GameCenterManager.ShowGameCenter"));
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		// The leaderboard does not open mid-game, but opens again once the countdown has ended the
		// game.
		Assert.DoesNotContain("[leaderboard] shows", scene.Run("GameCenterManager.ShowGameCenter"));
		scene.Run("wait 4");
		Assert.Contains("[leaderboard] shows", scene.Run("GameCenterManager.ShowGameCenter"));
	}

	[Fact]
	public void ShareTakesAScreenshotAndPostsIt() {
		var scene = Play.Load();
		EndWith(scene, 0);
		scene.Run("SceneManager.ShowShare");
		Assert.Equal("Share", SceneManager.gameState);
		Assert.True(scene.sceneManager.shareAnim.gameObject.activeSelf);
		// The screenshot takes the screen's size, so the posted image is 1080 x 1920.
		Assert.Equal(1920, SocialManager.screenShot.height);
		Assert.Contains("[Facebook] posts \"Wheel Dash on iOS.\" https://apps.example/app/wheel-dash with a 1080x1920 image", scene.Run("SocialManager.PostFacebook"));
		Assert.Contains("[Twitter] posts", scene.Run("SocialManager.PostTwitter"));
		scene.Run("SceneManager.HideShare");
		scene.Run("wait 0.5");
		Assert.Equal("GameOver", SceneManager.gameState);
		Assert.False(scene.sceneManager.shareAnim.gameObject.activeSelf);
	}

	[Fact]
	public void MoreGamesAndRateUsOpenTheirAddresses() {
		var scene = Play.Load();
		Assert.DoesNotContain("[browser]", scene.Run("SceneManager.MoreGame"));
		EndWith(scene, 0);
		// MoreGame opened nothing from the menu but opens the developer page from game over.
		// RateUs then opens the app page and leaves Rate for GameOver.
		Assert.Contains("[browser] opens https://apps.example/developer/games", scene.Run("SceneManager.MoreGame"));
		SceneManager.gameState = "Rate";
		Assert.Contains("[browser] opens https://apps.example/app/wheel-dash", scene.Run("SceneManager.RateUs"));
		Assert.Equal("GameOver", SceneManager.gameState);
	}
}
