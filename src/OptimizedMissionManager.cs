/*
 * Tracks a sequence of missions whose progress persists in PlayerPrefs between sessions, and
 * updates the in-game and menu labels to match. The mission number selects a challenge kind, a row
 * in the per-kind setting arrays, and a target. StartChecking runs one check step for the current
 * kind, reading the shared static score, accuracy and the `state` string. A finished step calls
 * StopChecking, which blocks further checks until Init clears `stopCheck`. MissionCompleted
 * advances the mission, and each change is saved and shown again through SetText.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class OptimizedMissionManager : MonoBehaviour {

    public SceneManager sceneManager;

    /// <summary>
    /// Progress toward the current mission. It is a count of successes, or an accumulated score for
    /// score-total missions, and it is reset to 0 when the mission advances.
    /// </summary>
    public static int wip;
    /// <summary>
    /// Perfects counted during the current game only. Init resets it, and PSInAGame uses it.
    /// </summary>
    public static int wipInAGame;
    public static int currentMission;
    /// <summary>
    /// `stopCheck` ends checking until Init runs again. `isChecked` makes sure each scored shot is
    /// counted once while `state` remains "Scored".
    /// </summary>
    public static bool stopCheck, isChecked;
    /// <summary>
    /// Compared against "Shot", "Scored" and "GameOver" by the check routines. Only Init sets it
    /// here, to "Start".
    /// </summary>
    public static string state;
    /// <summary>
    /// Set to 1 after a skip and back to 0 on completion, so only one skip is allowed between
    /// completed missions.
    /// </summary>
    public static int skipped;
    /// <summary>
    /// Seconds accumulated by CheckSurvive. Init resets it at each new game.
    /// </summary>
    public static float timePassed;

    public Animator missionAccomplishedAnim;
    public Text missionIDText, missionDescriptionText, missionWipText, missionIDMenuText, missionDescriptionMenuText, missionWipMenuText;
    public Animator skipTextAnim;

    public GameObject skipBtn;

    public int mission;
    public int wip2;
    public int[] scoreGreaterValue;
    public int[] scoreGreaterRepeat;
    public int[] scoreGreaterRow; //1 = row, 2 kalo ga row
    public int[] psOnShotValue;
    public int[] psOnShotRepeat;
    public int[] psOnShotRow;
    public int[] psInAGameValue;
    public int[] psInAGameRepeat;
    public int[] psInAGameRow;
    public int[] psTotalValue;
    public float[] surviveValue;
    public int[] surviveRepeat;
    public int[] surviveRow;
    public int[] scoreTotalValue;
    public static int index;
    private int group, order;

    /// <summary>
    /// Jumps to the inspector-set `mission` and `wip2` values, then refreshes and persists them.
    /// </summary>
    public void Cheat() {
        currentMission = mission;
        wip = wip2;
        SetText();
        Save();
        PlayerPrefs.SetInt("TotalSession", 56);
        SceneManager.totalSession = 56;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for missing keys, so a fresh install starts at mission 0 with
    /// no progress.
    /// </summary>
    void Awake() {
        wip = PlayerPrefs.GetInt("WIP");
        currentMission = PlayerPrefs.GetInt("CurrentMission");
        skipped = PlayerPrefs.GetInt("Skipped");

        Init();
    }

    /// <summary>
    /// Resets all per-game tracking. It must run before each game, because StartChecking does
    /// nothing while `stopCheck` is true.
    /// </summary>
    public void Init() {
        timePassed = 0;
        state = "Start";
        stopCheck = false;
        isChecked = false;
        wipInAGame = 0;
        missionAccomplishedAnim.CrossFade(Animator.StringToHash("empty"),0f);
        SetText();
        Save();
    }

    public void Save() {
        PlayerPrefs.SetInt("CurrentMission", currentMission);
        PlayerPrefs.SetInt("WIP", wip);
        PlayerPrefs.SetInt("Skipped", skipped);
    }

    /// <summary>
    /// StopChecking runs first so that no further check step counts toward the next mission during
    /// this game.
    /// </summary>
    public void MissionCompleted() {
        StopChecking();
        missionAccomplishedAnim.SetTrigger("Completed");
        currentMission++;
        wip = 0;
        skipped = 0;
        SetText();
        Save();
    }

    /// <summary>
    /// A skip is accepted only when `skipped` is 0. Otherwise the skip animation plays and nothing
    /// changes.
    /// </summary>
    public void SkipMission() {
        if (skipped == 0) {
            currentMission++;
            wip = 0;
            skipped = 1;
            SceneManager.levelSkipped++;
            sceneManager.UpdateStats();
            sceneManager.SaveStats();
            SetText();
            Save();
        } else {
            skipTextAnim.SetTrigger("Skip");
        }
    }

    /// <summary>
    /// Each call runs one step of one checker. Missions come in blocks of six sharing one array
    /// index, and the order of kinds in odd blocks is a permutation of the even blocks. For
    /// example, mission 9 gives index 1, group 1 and order 3, so ScoreGreater runs with
    /// scoreGreaterValue[1].
    /// </summary>
    public void StartChecking() {
        if (!stopCheck) {
            // Exactly one of the six conditions below matches any order from 0 to 5, so one
            // coroutine starts per call.
            group = (currentMission / 6) % 2;
            index = currentMission / 6;
            order = (currentMission % 6);
            if (group == 0 && order == 0 || group == 1 && order == 3) { StartCoroutine(ScoreGreater(scoreGreaterValue[index], scoreGreaterRepeat[index], scoreGreaterRow[index])); }
            if (group == 0 && order == 1 || group == 1 && order == 2) { StartCoroutine(PSOnShot(psOnShotValue[index], psOnShotRepeat[index], psOnShotRow[index])); }
            if (group == 0 && order == 2 || group == 1 && order == 0) { StartCoroutine(Survive(surviveValue[index], surviveRepeat[index], surviveRow[index])); }
            if (group == 0 && order == 3 || group == 1 && order == 1) { StartCoroutine(ScoreTotal(scoreTotalValue[index])); }
            if (group == 0 && order == 4 || group == 1 && order == 5) { StartCoroutine(PSInAGame(psInAGameValue[index], psInAGameRepeat[index], psInAGameRow[index])); }
            if (group == 0 && order == 5 || group == 1 && order == 4) { StartCoroutine(PSTotal(psTotalValue[index])); }
        }
    }

    public void StopChecking() {
        stopCheck = true;
        Save();
        SetText();
    }

    /// <summary>
    /// Uses the same group, order and index mapping as StartChecking, so the label always describes
    /// the kind being checked. Each setting array needs an entry for every block below
    /// SceneManager.levelCount.
    /// </summary>
    public void SetText() {
        if (currentMission < SceneManager.levelCount) {
            group = (currentMission / 6) % 2;
            order = (currentMission % 6);
            index = currentMission / 6;
            // Shown one-based, so mission 0 is labelled "MISSION   1".
            string label = "MISSION   " + (currentMission + 1);
            missionIDText.text = label;
            missionIDMenuText.text = label;
            if (group == 0 && order == 0 || group == 1 && order == 3) {
                missionWipText.text = wip.ToString() + " / " + scoreGreaterRepeat[index].ToString();
                missionDescriptionText.text = "Score " + scoreGreaterValue[index].ToString();
                if (scoreGreaterRepeat[index] > 1) { missionDescriptionText.text += "\n" + scoreGreaterRepeat[index] + " times"; }
                if (scoreGreaterRow[index] == 1) { missionDescriptionText.text += " in a row"; }
                missionWipMenuText.text = missionWipText.text;
                missionDescriptionMenuText.text = missionDescriptionText.text;
            }
            if (group == 0 && order == 1 || group == 1 && order == 2) {
                missionWipText.text = wip.ToString() + " / " + psOnShotRepeat[index].ToString();
                missionDescriptionText.text = "Perfect on shot #" + (psOnShotValue[index]).ToString();
                if (psOnShotRepeat[index] > 1) { missionDescriptionText.text += "\n" + psOnShotRepeat[index] + " times"; }
                if (psOnShotRow[index] == 1) { missionDescriptionText.text += " in a row"; }
                missionWipMenuText.text = missionWipText.text;
                missionDescriptionMenuText.text = missionDescriptionText.text;
            }
            if (group == 0 && order == 2 || group == 1 && order == 0) {
                missionWipText.text = wip.ToString() + " / " + surviveRepeat[index].ToString();
                missionDescriptionText.text = "Survive for " + surviveValue[index].ToString() + " seconds";
                if (surviveRepeat[index] > 1) { missionDescriptionText.text += "\n" + surviveRepeat[index] + " times"; }
                if (surviveRow[index] == 1) { missionDescriptionText.text += " in a row"; }
                missionWipMenuText.text = missionWipText.text;
                missionDescriptionMenuText.text = missionDescriptionText.text;
            }
            if (group == 0 && order == 3 || group == 1 && order == 1) {
                missionWipText.text = wip.ToString() + " / " + scoreTotalValue[index].ToString();
                missionDescriptionText.text = "Score total of " + scoreTotalValue[index].ToString();
                missionWipMenuText.text = missionWipText.text;
                missionDescriptionMenuText.text = missionDescriptionText.text;
            }
            if (group == 0 && order == 4 || group == 1 && order == 5) {
                missionWipText.text = wip.ToString() + " / " + psInAGameRepeat[index].ToString();
                missionDescriptionText.text = psInAGameValue[index].ToString() + " Perfects in a game";
                if (psInAGameRepeat[index] > 1) { missionDescriptionText.text += "\n" + psInAGameRepeat[index] + " times"; }
                if (psInAGameRow[index] == 1) { missionDescriptionText.text += " in a row"; }
                missionWipMenuText.text = missionWipText.text;
                missionDescriptionMenuText.text = missionDescriptionText.text;
            }
            if (group == 0 && order == 5 || group == 1 && order == 4) {
                missionWipText.text = wip.ToString() + " / " + psTotalValue[index].ToString();
                missionDescriptionText.text = "Make " + psTotalValue[index].ToString() + " Perfects";
                missionWipMenuText.text = missionWipText.text;
                missionDescriptionMenuText.text = missionDescriptionText.text;
            }
        } else {
            string label = "COMPLETED!";
            missionIDText.text = label;
            missionIDMenuText.text = label;
            label = "N/A";
            missionWipText.text = label;
            missionWipMenuText.text = label;
            label = "Missions are done!\nEnjoy hi-score chasing";
            missionDescriptionText.text = label;
            missionDescriptionMenuText.text = label;
        }
    }
    public bool CheckScore(int score) {
        if (SceneManager.score >= score) { return true; }
        return false;
    }
    public bool CheckSurvive(float duration) {
        timePassed += Time.deltaTime;
        if (timePassed >= duration) { return true; }
        return false;
    }
    /// <summary>
    /// A score of -1 matches any shot. A shot counts as perfect when accuracy is at least 0.75.
    /// </summary>
    public bool CheckPerfectShot(int score) {
        if ((SceneManager.score == score) || score == -1) {
            if (SceneManager.acuracy >= 0.75f) { return true; }
        }
        return false;
    }
    public bool CheckDie(int score) {
        if (SceneManager.score == score) { return true; }
        return false;
    }

    /// <summary>
    /// The target can be passed once per game, because a success stops checking until Init runs.
    /// For row missions, a game ending without success resets progress.
    /// </summary>
    IEnumerator ScoreGreater(int value, int repeat, int row) {
        if (CheckScore(value)) {
            wip++;
            if (wip == repeat) {
                MissionCompleted();
            } else {
                StopChecking();
            }
        }

        if (state == "GameOver" && row == 1) {
            wip = 0;
            StopChecking();
        }

        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Progress accumulates each game's score at GameOver. The mission can also finish mid-game
    /// when the stored total plus the current score exactly equals the target, for example 80
    /// stored plus 20 scored with a target of 100.
    /// </summary>
    IEnumerator ScoreTotal(int value) {
        if (state == "Scored" && wip + SceneManager.score == value) {
            MissionCompleted();
        }

        if (state == "GameOver") {
            wip += SceneManager.score;
            if (wip >= value) {
                MissionCompleted();
            }
            StopChecking();
        }

        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Only the shot that brings the score to `value` is judged. A non-perfect shot resets progress
    /// for row missions, and in both cases checking stops for the game.
    /// </summary>
    IEnumerator PSOnShot(int value, int repeat, int row) {
        if (state == "Scored" && SceneManager.score == value) {
            if (CheckPerfectShot(value)) {
                wip++;
                if (wip == repeat) {
                    MissionCompleted();
                }
            } else if (row == 1) {
                wip = 0;
            }
            StopChecking();
        }

        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// "Shot" re-arms counting. When this game's perfects reach `value`, one repetition is credited
    /// and checking stops. With value 3 and repeat 2, two games each containing three perfects are
    /// needed.
    /// </summary>
    IEnumerator PSInAGame(int value, int repeat, int row) {
        if (state == "Shot") { isChecked = false; }
        if (!isChecked && state == "Scored" && CheckPerfectShot(-1)) {
            wipInAGame++;
            if (wipInAGame == value) {
                wip++;
                if (wip == repeat) {
                    MissionCompleted();
                }
                StopChecking();
            }
            isChecked = true;
        }

        if (state == "GameOver") {
            if (row == 1) { wip = 0; }
            StopChecking();
        }

        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// Perfects add to `wip` directly across games and are never reset here. GameOver only stops
    /// checking.
    /// </summary>
    IEnumerator PSTotal(int value) {
        if (state == "GameOver") { StopChecking(); }
        if (state == "Shot") { isChecked = false; }
        if (!isChecked && state == "Scored" && CheckPerfectShot(-1)) {
            wip++;
            if (wip == value) {
                MissionCompleted();
            }
            isChecked = true;
        }

        yield return new WaitForSeconds(0f);
    }

    /// <summary>
    /// timePassed grows by Time.deltaTime each time this step runs. Reaching `value` seconds
    /// credits one repetition and ends checking. A GameOver in row mode clears progress first, but
    /// this call still adds time.
    /// </summary>
    IEnumerator Survive(float value, int repeat, int row) {

        if (state == "GameOver") {
            if (row == 1) { wip = 0; }
            StopChecking();
        }
        if (CheckSurvive(value)) {
            wip++;
            if (wip == repeat) {
                MissionCompleted();
            }
            StopChecking();
        }

        yield return new WaitForSeconds(0f);
    }

}
