/*
 * Signs the local user into the platform's social service on Awake, submits the saved "HiScore"
 * once sign-in succeeds, and loads the leaderboard's scores into the log. ShowGameCenter opens the
 * leaderboard UI only from the menu or game-over states. When the user is not signed in, it
 * retries sign-in and checks again after two seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

public class GameCenterManager : MonoBehaviour {
		ILeaderboard wheelDashLeaderboard;

		public static string leaderboardName = "Wheel Dash Leaderboard";
		public static string leaderboardID = "com.cyriren.wheeldash.leaderboard";

	void Awake() {
		Social.localUser.Authenticate(ProcessAuthentication);
        InitLeaderboard();
	}

    public void ShowGameCenter()
    {
        if (SceneManager.gameState == "GameOver" || SceneManager.gameState == "Menu")
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                Social.localUser.Authenticate(ProcessAuthentication);
                InitLeaderboard();
                StartCoroutine("ShowLeaderboard");
            }
        }
    }

    IEnumerator ShowLeaderboard()
    {
        // If sign-in has not finished within this fixed wait, nothing is shown.
        yield return new WaitForSeconds(2f);
        if (Social.localUser.authenticated)
        {
            Social.ShowLeaderboardUI();
        }
    }

    void ProcessAuthentication (bool success) {
        if (success) {
            Social.ReportScore (PlayerPrefs.GetInt ("HiScore"), leaderboardID, null);
		}
	}

	void ProcessAchievement (IAchievement[] achievements){
	}

	public void ReportAchievements (){
	}

    void InitLeaderboard() {
        wheelDashLeaderboard = Social.CreateLeaderboard();
        wheelDashLeaderboard.id = leaderboardID;
        // Loading is asynchronous; LoadScoreCallback logs the count and each score only when it
        // succeeds.
        wheelDashLeaderboard.LoadScores(result => LoadScoreCallback(result));
    }

    void LoadScoreCallback(bool result) {
        if (result) {
            Debug.Log ("Received " + wheelDashLeaderboard.scores.Length + " scores");
            foreach (IScore score in wheelDashLeaderboard.scores) {
                Debug.Log (score);
            }
        }
    }
}
