/*
 * Drives the player piece through a static state string shared with SceneManager: Sticking while
 * parented to a wheel, CanFire while fading, Flying along SceneManager's ray, and Die. Update
 * fades the sprite and calls Die when the wait runs out, or advances the flight. Reaching the
 * ray's end resolves the shot as a hit or a miss from SceneManager.gameState. Game over then
 * starts either the continue popup or, after enough sessions and score, AdsManager's interstitial
 * before loading game over.
 */
using UnityEngine;

public class CharacterManager : MonoBehaviour {

	public SceneManager sceneManager;
	public Transform root;
	public static string state;    //Sticking, Flying, CanFire, Die
    public static float distance;
    public SoundManager soundManager;
    public AdsManager adsManager;
    public OptimizedMissionManager missionManager;

    private SpriteRenderer spriteRenderer;
    private Color tempColor;

	void Awake () {
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
	}

	void Update()
    {
        if (state == "CanFire"){
			tempColor = spriteRenderer.color;
			// Alpha drops by 1/countDownTime per second, so it falls from 1 below 0.01 after about
			// countDownTime seconds; with 3 s it drops about 0.33 per second.
			tempColor.a -= Time.deltaTime * (1f / sceneManager.countDownTime);
			spriteRenderer.color = tempColor;
			if (spriteRenderer.color.a < 0.01f){
				Die ();
			}
        }
        if (state == "Flying"){
            Fly();
        }
	}
    
	public void StickToWheel (Transform wheel){
		state = "Sticking";
		transform.SetParent (wheel);
	}

	public void ResetColor(){
		spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
	}

	public void Fly (){
        // Speed scales with the current wheel's speed relative to minSpeed: characterSpeed 10,
        // wheel speed 2 and minSpeed 1 give 20 units per second.
        distance += sceneManager.characterSpeed * Time.deltaTime * sceneManager.wheels[SceneManager.currentWheel].speed / sceneManager.minSpeed;
        if (distance >= SceneManager.distanceAlongRay){
            // Clamping assigns the exact end value, which lets the equality test below detect
            // arrival.
            distance = SceneManager.distanceAlongRay;
        }
        transform.position = SceneManager.ray.GetPoint(distance);

        if (distance == SceneManager.distanceAlongRay){
			ResetColor ();
            if (SceneManager.gameState == "Hit")
            {
                sceneManager.HitFX();
                SceneManager.score++;
                sceneManager.UpdateScore();
                sceneManager.wheels[SceneManager.currentWheel].LookAtCharacter();
                StickToWheel(sceneManager.wheels[SceneManager.currentWheel].transform);
                sceneManager.wheels[SceneManager.currentWheel].Activate();
                sceneManager.StartCoroutine("MoveToNextWheel");

                OptimizedMissionManager.state = "Scored";
                // An accuracy of 0.75 or more counts as a perfect shot, which updates and saves
                // stats instead of playing the plain hit sound.
                if (SceneManager.acuracy < 0.75f){
                    soundManager.PlayHitSound();
                } else {
                    sceneManager.PerfectShot();
                    SceneManager.perfectShotCount++;
                    SceneManager.perfectInAGame++;
                    sceneManager.UpdateStats();
                    sceneManager.SaveStats();
                }
            }
            else if (SceneManager.gameState == "Miss")
            {
                Die();
            }
		}
	}

    public void Die(){
		SetFree ();
		state = "Die";
		OptimizedMissionManager.state = "GameOver";
		sceneManager.ExplodeFX ();
        soundManager.PlayBoomSound();
        ProcessGameOver();
    }

    public void ProcessGameOver()
    {
        // Added before either branch, so a run that shows the popup still counts toward the
        // interstitial.
        SceneManager.scoreSinceLastAds += SceneManager.score;
        // The continue popup needs a score of at least 70% of the saved best, no earlier continue
        // (startScore 0), and at least 10 points; with a best of 20, a score of 14 qualifies.
        if (SceneManager.score >= PlayerPrefs.GetInt("HiScore") * 0.7f && SceneManager.startScore == 0 && SceneManager.score >= 10)
        {
            sceneManager.StartCoroutine("ShowPopup");
        }
        else
        {
            // An interstitial also needs at least 7 sessions and 20 points since the last one.
            if (PlayerPrefs.GetInt("RemoveAds") == 0 && SceneManager.sessionSinceLastAds >= 7 && SceneManager.scoreSinceLastAds >= 20)
            {
                adsManager.StartCoroutine("ShowInterstitial");
            }
            SceneManager.timer = 0f;
            SceneManager.gameState = "LoadGameOver";
        }
    }

    private void SetFree(){
		transform.SetParent (root);
	}

	public void SetFly(){
		transform.SetParent (root);	
		state = "Flying";
        distance = 0;
	}
}
