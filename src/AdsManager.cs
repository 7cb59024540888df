/*
 * Runs two ad networks: Awake preloads a Google Mobile Ads interstitial unless the "RemoveAds"
 * pref is set, and initializes Unity Ads for rewarded videos. A rewarded video's result is written
 * back into SceneManager's static score and game state, so the run either continues or ends. Each
 * interstitial that is closed or left is destroyed, resets SceneManager's ad counters, and is
 * replaced by a freshly loaded one, so one ad stays ready.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

public class AdsManager : MonoBehaviour {

	public SceneManager sceneManager;
	public AdRequest adsRequest;
	public InterstitialAd interstitial;
	private ShowOptions options;

	void Awake(){
		if (PlayerPrefs.GetInt("RemoveAds") == 0){
			CacheInterstitialAds();
		}

		options = new ShowOptions { resultCallback = ShowRewardCallback };

		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = false;
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		} else {
			Debug.Log ("Platform not supported");
		}
	}

	public void ShowRewardVideo(){
		sceneManager.HidePopupOnly();
		// When the first zone is not ready, the second zone is shown without checking whether it
		// is ready.
		if (Advertisement.isReady("rewardedVideoZone")) {
			Advertisement.Show("rewardedVideoZone", options);
		} else {
			Advertisement.Show("secondRewardedAds", options);
		}
	}

	void ShowRewardCallback(ShowResult result) {
		if (result == ShowResult.Finished) {
			// Carrying the score into startScore continues the run; a nonzero startScore also
			// stops ProcessGameOver from offering this video again.
			SceneManager.startScore = SceneManager.score;
			sceneManager.Init();
		}
		else if (result == ShowResult.Failed) {
			sceneManager.StartCoroutine("ShowPopupFeedback");
		}
		else {
			SceneManager.startScore = 0;
			SceneManager.gameState = "LoadGameOver";
		}
	}

	public void CacheInterstitialAds(){
		adsRequest = new AdRequest.Builder().Build();
		interstitial = new InterstitialAd ("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
		interstitial.LoadAd (adsRequest);
		interstitial.AdClosed += (sender, e) => {
			// Events from earlier ad objects are ignored, so only the current ad triggers a
			// rebuild.
			if (sender != interstitial) { return; }
			interstitial.Destroy();
			interstitial = null;
			adsRequest = null;
			SceneManager.scoreSinceLastAds = 0;
			SceneManager.sessionSinceLastAds = 0;
			CacheInterstitialAds();
		};

		interstitial.AdLeftApplication += (sender, e) => {
			if (sender != interstitial) { return; }
			interstitial.Destroy();
			interstitial = null;
			adsRequest = null;
			SceneManager.scoreSinceLastAds = 0;
			SceneManager.sessionSinceLastAds = 0;
			CacheInterstitialAds();
		};
	}

	IEnumerator ShowInterstitial() {
		// After a half-second wait the ad is shown only if loading has finished; otherwise nothing
		// happens.
		yield return new WaitForSeconds(0.5f);
		if (interstitial.IsLoaded ()) {
			interstitial.Show ();
		}
	}
}
