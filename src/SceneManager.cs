/*
 * Drives a three-wheel endless game and the screens around it from one MonoBehaviour, keyed on the
 * string in gameState. Screen changes fire the curtain fade, then run paired Hide and Show
 * coroutines that each wait half of switchSceneDuration before toggling their object groups. In
 * play, Update passes touches to RayCheck, which casts from the character along its last movement
 * direction at the next wheel's collider. A hit sends the character flying, and MoveToNextWheel
 * then slides root left by distance over one second while the wheels are re-placed and recycled.
 * Stats persist through PlayerPrefs and are shared with other components through static fields.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SceneManager : MonoBehaviour {

	[Header("Wheel Sprites ---------------------------")]
	[Header("Wheels & Character ----------------------")]
	public WheelManager[] wheels;
	/// <summary>
	/// Parallel to wheels: UpdateShadow copies each wheel's scale and position onto the shadow at
	/// the same index, so this needs at least as many entries.
	/// </summary>
	public GameObject[] wheelShadows;
	/// <summary>
	/// Filled in Awake from each wheel's CapsuleCollider, replacing any inspector value; RayCheck
	/// raycasts only against these.
	/// </summary>
	public CapsuleCollider[] wheelColliders;
	/// <summary>
	/// Slot 0 gets the last passed wheel's position, slots 1 to 3 the x = -3, 3 and 9 placements;
	/// slot 3's height is re-rolled by SpawnWheelPos after every hit.
	/// </summary>
	public Transform[] wheelPos;
	public Transform wheelPosParent;
	public Transform center;
	public Transform root;
	public CharacterManager character;

	/// <summary>
	/// Reused for every shot; rayHit keeps the last hit point so HitFX and PerfectShot can place
	/// their effects there.
	/// </summary>
	public static Ray ray;
	public static RaycastHit rayHit;

	/// <summary>
	/// Set together with destination on every hit, on a wheel or a border, before character.SetFly
	/// is called.
	/// </summary>
	public static float distanceAlongRay;
	public static Vector3 nextRootPos;

	/// <summary>
	/// Shared by the Moving slide and the LoadGameOver delay; both add Time.deltaTime, and
	/// MoveToNextWheel and Init reset it to zero.
	/// </summary>
	public static float timer;
	/// <summary>
	/// Root's x at the start of a slide; FixPosWhileMoving subtracts it so the wheels shift by
	/// exactly as much as root has.
	/// </summary>
	public static float offset;

	/// <summary>
	/// Its sign selects the scroll in SwitchMissionStats: positive eases to horizontal position 0
	/// (missions), negative to 1 (stats), zero is idle.
	/// </summary>
	float timerForMission;
	
	[Header("Scenes ----------------------------------")]
	public GameObject[] menuObjs;
	public GameObject[] sceneObjs;
	public GameObject[] gameOverObjs;
	public GameObject[] themeObjs;
	public Animator curtainAnim;
	public SoundManager soundManager;
	public AdsManager adsManager;
	public LineManager lineManager;
	public ThemeManager themeManager;
	public OptimizedMissionManager missionManager;
	public SocialManager socialManager;
	public Animator popupAnim;
	public Animator popupFeedbackAnim;
	public Animator rateUsAnim;
	public Animator missionAnim;
	public Animator shareAnim;
	public Animator statsAnim;
	public static int session;
	public static int totalSession;

	public ScrollRect missionStatsScroll;

	[Header("Border ----------------------------------")]
	public GameObject borderObj;
	/// <summary>
	/// Every BoxCollider on borderObj; a missed shot flies to the first of these, in array order,
	/// that the ray reaches within 15 units.
	/// </summary>
	public static BoxCollider[] borders;

	[Header("Scores ----------------------------------")]
	public static int score;
	/// <summary>
	/// Score a new run starts from; reset to zero in Awake and in each LoadGameOver.
	/// </summary>
	public static int startScore;
	public static int hiScore;
	public Text scoreText;
	public Text scoreGameOver;
	public Text perfectCountText;
	/// <summary>
	/// Set by CalculatePerfectShot: 1 when the hit lies on the line through both wheel centres,
	/// falling as the hit strays from it.
	/// </summary>
	public static float acuracy;
	public static int averageScore;
	public static int perfectShotCount;
	public static int levelSkipped;
	public static int totalScore;
	public static int scoreSinceLastAds;
	public static int sessionSinceLastAds;
	public static int perfectInAGame;
	/// <summary>
	/// Update stops mission checks once OptimizedMissionManager.currentMission reaches this.
	/// </summary>
	public static int levelCount = 120;

	[Header("Parameters ------------------------------")]
	public float minSpeed;
	public float maxSpeed;
	public float minSize;
	public float maxSize;
	/// <summary>
	/// Init sets it to 0.95 and each hit shrinks it by 1%, floored at minSize: after 10 hits it's
	/// 0.95 × 0.99^10 ≈ 0.859.
	/// </summary>
	public static float startSize;
	public float yDelta;
	public float distance;
	public float characterSpeed;
	public float countDownTime;
	/// <summary>
	/// Each Hide, Show and WaitAndHide coroutine waits half of this after being started.
	/// </summary>
	public float switchSceneDuration;
	/// <summary>
	/// Swipe start and end on the Theme and Mission screens; moves shorter than 50 pixels are
	/// ignored.
	/// </summary>
	public static Vector2 beganPos,endPos;

	[Header("Stats -----------------------------------")]
	public Text bestScoreText;
	public Text averageScoreText;
	public Text perfectShotCountText;
	public Text levelSkippedText;

	[Header("FX --------------------------------------")]
	public ParticleSystem explodeParticle;
	public Animator characterFXExplode;
	public Animator perfectShotBadgeAnim;
	public Animator perfectShotFXAnim;
	public ParticleSystem perfectShotParticle;

	public static Vector3 destination;
	/// <summary>
	/// Wheel the character sits on; the next wheel is currentWheel + 1, wrapping from 3 to 0.
	/// </summary>
	public static int currentWheel;
	public static int nextWheel;
	public static Vector3 lastCharacterPos;
	/// <summary>
	/// Unit direction the character moved over the last frame; RayCheck fires along it.
	/// </summary>
	public static Vector3 flyDirection;

	[Header("States ----------------------------------")]
	public static string gameState;
	public static string sceneState;
	
	/// <summary>
	/// Sets defaults and loads saved stats before the first frame; with no saved theme, GetInt
	/// returns 0 and theme 0's background is used.
	/// </summary>
	void Awake(){
		ray = new Ray();
		rayHit = new RaycastHit();
		
		// One border per BoxCollider component on the same object.
		borders = borderObj.GetComponents<BoxCollider>();
		
		wheelColliders = new CapsuleCollider[wheels.Length];
		for (int i = 0; i < wheels.Length; i++){
			wheelColliders[i] = wheels[i].gameObject.GetComponent<CapsuleCollider>();
		}

		lastCharacterPos = Vector3.zero;
		
		gameState = "Menu";

		startScore = 0;
		session = 0;
		
		
		// Stats are read before UpdateStats so the labels show the saved values.
		ReadStats();

		UpdateStats();

		ThemeManager.selectedTheme = PlayerPrefs.GetInt("SelectedTheme");
		themeManager.bgMat.SetTexture("_MainTex", themeManager.bgTextures[ThemeManager.selectedTheme]);
	}
	
	/// <summary>
	/// Missing keys read as 0, so a first run shows zeroes everywhere.
	/// </summary>
	public void ReadStats(){
		hiScore = PlayerPrefs.GetInt("HiScore");
		averageScore = PlayerPrefs.GetInt("AverageScore");
		perfectShotCount = PlayerPrefs.GetInt("PerfectShotCount");
		levelSkipped = PlayerPrefs.GetInt("LevelSkipped");
		totalScore = PlayerPrefs.GetInt("TotalScore");

		totalSession = PlayerPrefs.GetInt("TotalSession");
	}

	/// <summary>
	/// Writes the same six keys ReadStats loads.
	/// </summary>
	public void SaveStats(){
		PlayerPrefs.SetInt("HiScore", hiScore);
		PlayerPrefs.SetInt("AverageScore", averageScore);
		PlayerPrefs.SetInt("PerfectShotCount", perfectShotCount);
		PlayerPrefs.SetInt("LevelSkipped", levelSkipped);
		PlayerPrefs.SetInt("TotalScore", totalScore);
		PlayerPrefs.SetInt("TotalSession", totalSession);
	}

	/// <summary>
	/// Integer division: a totalScore of 250 over 3 sessions gives an average of 83.
	/// </summary>
	void CalculateStats(){
		totalScore += score;
		averageScore = totalScore/totalSession;
	}

	public void UpdateStats(){
		bestScoreText.text = hiScore.ToString();
		averageScoreText.text = averageScore.ToString();
		perfectShotCountText.text = perfectShotCount.ToString();
		levelSkippedText.text = levelSkipped.ToString();
	}
	
	/// <summary>
	/// flyDirection is taken before CheckTouch so a shot fires along this frame's motion.
	/// </summary>
	void Update () {
		flyDirection = (character.transform.position - lastCharacterPos).normalized;
		lastCharacterPos = character.transform.position;
		
		if (gameState == "Moving") {
			timer += Time.deltaTime;
			// Half a second into the slide, a Sticking character may fire again before the slide
			// ends.
			if (timer > 0.5f && CharacterManager.state == "Sticking"){
				CharacterManager.state = "CanFire";
			}
			// Lerping from the current position with the growing timer as t eases root in and
			// lands it on nextRootPos when timer reaches 1.
			root.position = Vector3.Lerp(root.position, nextRootPos, timer);
			FixPosWhileMoving();
			lineManager.UpdatePos();
			// After one second the position is snapped exactly, play returns to Ready, and the
			// passed wheel is recycled to the right.
			if (timer >= 1.0f) {
				root.position = nextRootPos;
				gameState = "Ready";
				SpawnWheel();
			}
		}
		// Adds a half-second delay before the game over screen; LoadGameOver switches gameState,
		// so this fires once per entry.
		if (gameState == "LoadGameOver") {
			timer += Time.deltaTime;
			if (timer >= 0.5f){
				LoadGameOver();
			}
		}
		CheckTouch();
		
		
		if (gameState != "Menu" && gameState != "GameOver" && gameState != "Theme" 
			&& OptimizedMissionManager.currentMission < levelCount) {
			missionManager.StartChecking();
		}

		UpdateShadow();
		SwitchMissionStats();
	}

	void UpdateShadow(){
		for (int i = 0; i < wheels.Length; i++){
			wheelShadows[i].transform.localScale = wheels[i].transform.localScale;
			wheelShadows[i].transform.position = wheels[i].transform.position;
		}
	}


	
	/// <summary>
	/// Each popup coroutine hides root, the play world, while the popup shows; Init reactivates it.
	/// </summary>
	IEnumerator ShowPopup() {
		yield return new WaitForSeconds(0.5f);
		popupAnim.gameObject.SetActive(true);
		root.gameObject.SetActive(false);
		popupAnim.SetTrigger("Show");
	}
	
	IEnumerator ShowPopupFeedback() {
		yield return new WaitForSeconds(0.25f);
		root.gameObject.SetActive(false);
		popupFeedbackAnim.gameObject.SetActive(true);
		popupFeedbackAnim.SetTrigger("Show");
	}
	
	IEnumerator ShowRateUs() {
		yield return new WaitForSeconds(0.5f);
		rateUsAnim.gameObject.SetActive(true);
		root.gameObject.SetActive(false);
		rateUsAnim.SetTrigger("Show");
	}
	
	/// <summary>
	/// Opens on the mission page, because normalizedPosition (0, 1) is its left end.
	/// </summary>
	public void ShowMission(){
		gameState = "Mission";
		missionStatsScroll.gameObject.SetActive(true);
		missionAnim.gameObject.SetActive(true);
		missionAnim.SetTrigger("Show");
		statsAnim.SetTrigger("Show");
		missionStatsScroll.normalizedPosition = Vector2.up;
	}
	
	/// <summary>
	/// Eases the scroll over half a second: t = timer × 2 reaches 1 at 0.5 s, then it snaps and
	/// resets the timer to 0 so it idles.
	/// </summary>
	void SwitchMissionStats(){		
		if (timerForMission > 0) {
			timerForMission += Time.deltaTime;
			missionStatsScroll.normalizedPosition = Vector2.Lerp(missionStatsScroll.normalizedPosition, Vector2.up, timerForMission*2.0f);
			
			if (timerForMission > 0.5f) {
				timerForMission = 0.0f;
				missionStatsScroll.normalizedPosition = Vector2.up;
			}
		}
		
		if (timerForMission < 0) {
			timerForMission -= Time.deltaTime;
			missionStatsScroll.normalizedPosition = Vector2.Lerp(missionStatsScroll.normalizedPosition, Vector2.one, -timerForMission*2.0f);
			
			if (timerForMission < -0.5f) {
				timerForMission = 0.0f;
				missionStatsScroll.normalizedPosition = Vector2.one;
			}
		}
	}
	
	/// <summary>
	/// A one-frame nudge is enough to make timerForMission positive and start the scroll in
	/// SwitchMissionStats.
	/// </summary>
	public void GoToMission() {
		timerForMission += Time.deltaTime;
	}
	
	public void GoToStats() {
		timerForMission -= Time.deltaTime;
	}
	
	/// <summary>
	/// Works only from GameOver; the screenshot is captured by SocialManager at the end of the
	/// frame, not at once.
	/// </summary>
	public void ShowShare(){
		if (gameState == "GameOver"){
			gameState = "Share";
			socialManager.TakeScreenShot();
			shareAnim.gameObject.SetActive(true);
			shareAnim.SetTrigger("Show");
		}
	}
	
	/// <summary>
	/// Lets the Hide animation play before deactivating, and leaves gameState as it is.
	/// </summary>
	public void HidePopupOnly(){
		popupAnim.SetTrigger("Hide");
		StartCoroutine(WaitAndHide(popupAnim.gameObject));
	}
	
	/// <summary>
	/// Hands over to Update, which loads the game over screen when timer passes 0.5.
	/// </summary>
	public void HidePopup() {
		popupAnim.gameObject.SetActive(false);
		gameState = "LoadGameOver";
	}
	
	public void HidePopupFeedback(){
		popupFeedbackAnim.gameObject.SetActive(false);
		gameState = "LoadGameOver";
	}
	
	/// <summary>
	/// GameOver is set first, so GameOver-guarded actions work again while the panel animates out.
	/// </summary>
	public void HideRateUs(){
		gameState = "GameOver";
		rateUsAnim.SetTrigger("Hide");
		StartCoroutine(WaitAndHide(rateUsAnim.gameObject));
	}
	
	public void HideMission(){
		gameState = "Menu";
		missionAnim.SetTrigger("Hide");
		statsAnim.SetTrigger("Hide");
		StartCoroutine(WaitAndHide(missionStatsScroll.gameObject));
	}

	public void HideShare(){
		if (gameState == "Share"){
			gameState = "GameOver";
			shareAnim.SetTrigger("Hide");
			StartCoroutine(WaitAndHide(shareAnim.gameObject));
		}
	}
	
	/// <summary>
	/// Waits as long as the scene coroutines do, so each Hide animation has that much time to play.
	/// </summary>
	IEnumerator WaitAndHide(GameObject obj){
		yield return new WaitForSeconds(switchSceneDuration*0.5f);
		obj.SetActive(false);
	}
	
	/// <summary>
	/// The state guard keeps repeated taps from starting the transition twice.
	/// </summary>
	public void LoadSceneFromMenu() {
		if (gameState == "Menu") {
			gameState = "LoadingScene";
			curtainAnim.SetTrigger("Fade");
			StartCoroutine("HideMenu");
			StartCoroutine("ShowScene");
		}
	}
	
	public void LoadSceneFromGameOver() {
		if (gameState == "GameOver") {
			soundManager.timer = 0.0f;
			gameState = "LoadingScene";
			soundManager.UpdateVolume();
			curtainAnim.SetTrigger("Fade");
			StartCoroutine("HideGameOver");
			StartCoroutine("ShowScene");
		}
	}
	
	public void LoadMenuFromGameOver() {
		if (gameState == "GameOver") {
			soundManager.timer = 0.0f;
			gameState = "Menu";
			soundManager.UpdateVolume();
			curtainAnim.SetTrigger("Fade");
			StartCoroutine("HideGameOver");
			StartCoroutine("ShowMenu");
		}
	}
	
	public void LoadMenuFromTheme() {
		if (gameState == "Theme") {
			gameState = "Menu";
			soundManager.UpdateVolume();
			curtainAnim.SetTrigger("Fade");
			StartCoroutine("HideTheme");
			StartCoroutine("ShowMenu");
		}
	}
	
	/// <summary>
	/// Unguarded; setting GameOver here also stops Update from calling it again.
	/// </summary>
	public void LoadGameOver() {
		startScore = 0;
		gameState = "GameOver";
		curtainAnim.SetTrigger("Fade");
		soundManager.LerpMusic(1.0f);
		StartCoroutine("HideScene");
		StartCoroutine("ShowGameOver");
	}
	
	public void LoadTheme() {
		if (gameState == "Menu") {
			gameState = "Theme";
			curtainAnim.SetTrigger("Fade");
			StartCoroutine("HideMenu");
			StartCoroutine("ShowTheme");
		}
	}
	
	IEnumerator HideScene() {
		yield return new WaitForSeconds(switchSceneDuration*0.5f);
		for (int i = 0; i < sceneObjs.Length; i++) {
			sceneObjs[i].SetActive(false);
		}
	}
	
	IEnumerator HideMenu() {
		yield return new WaitForSeconds(switchSceneDuration*0.5f);
		for (int i = 0; i < menuObjs.Length; i++) {
			menuObjs[i].SetActive(false);
		}
	}
	
	IEnumerator HideGameOver() {
		yield return new WaitForSeconds(switchSceneDuration*0.5f);
		for (int i = 0; i < gameOverObjs.Length; i++) {
			gameOverObjs[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Starts the preview from the current selection; the scroll x is tryingTheme / (themeCount -
	/// 1), so theme 2 of 5 gives 2 / 4 = 0.5.
	/// </summary>
	IEnumerator ShowTheme() {
		yield return new WaitForSeconds(switchSceneDuration*0.5f);
		gameState = "Theme";

		ThemeManager.timer = 0;

		for(int i = 0; i < themeObjs.Length; i++){
			themeObjs[i].SetActive(true);
		}

		themeManager.GetInfos();

		ThemeManager.tryingTheme = ThemeManager.selectedTheme;
		ThemeManager.tryingCharacter = ThemeManager.selectedCharacterColor;
		themeManager.TryTheme();
		themeManager.TryCharacter();

		themeManager.characterScroll.normalizedPosition = new Vector2((float)ThemeManager.tryingTheme/(float)(ThemeManager.themeCount - 1),1);
	}
	
	/// <summary>
	/// Resets the background from selectedTheme when leaving the theme screen.
	/// </summary>
	IEnumerator HideTheme() {
		yield return new WaitForSeconds(switchSceneDuration*0.5f);
		gameState = "Menu";
		
		themeManager.bgMat.SetTexture("_MainTex", themeManager.bgTextures[ThemeManager.selectedTheme]);
		for(int i = 0; i < themeObjs.Length; i++){
			themeObjs[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Init runs only after the scene objects are active again.
	/// </summary>
	IEnumerator ShowScene() {
		yield return new WaitForSeconds(switchSceneDuration*0.5f);
		for (int i = 0; i < sceneObjs.Length; i++) {
			sceneObjs[i].SetActive(true);
		}
		Init();
	}
	
	IEnumerator ShowMenu() {
		yield return new WaitForSeconds(switchSceneDuration*0.5f);
		for (int i = 0; i < menuObjs.Length; i++) {
			menuObjs[i].SetActive(true);
		}
	}
	
	/// <summary>
	/// hiScore is re-read from PlayerPrefs, so the score is compared with the saved best. When it
	/// isn't a new best, sessions 59, 159, 259 and so on open the rate prompt. Stats are then
	/// folded in, saved and shown.
	/// </summary>
	IEnumerator ShowGameOver(){
		yield return new WaitForSeconds(switchSceneDuration*0.5f);
		for (int i = 0; i < gameOverObjs.Length; i++) {
			gameOverObjs[i].SetActive(true);
		}
		scoreGameOver.text = score.ToString();

		hiScore = PlayerPrefs.GetInt("HiScore");

		perfectCountText.text = "Perfect shots: " + perfectInAGame.ToString();

		if (score > hiScore) {
			hiScore = score;
		} else if (totalSession%100 == 59) {
			StartCoroutine("ShowRateUs");
			gameState = "Rate";
		}

		CalculateStats();
		SaveStats();
		UpdateStats();
	}
	
	/// <summary>
	/// The position is still read from the transform after the character is deactivated.
	/// </summary>
	public void ExplodeFX(){
		character.gameObject.SetActive(false);
		explodeParticle.transform.position = character.transform.position;
		explodeParticle.Play();
		characterFXExplode.transform.position = character.transform.position;
		characterFXExplode.SetTrigger("Explode");
	}
	
	public void HitFX(){
		perfectShotFXAnim.transform.position = rayHit.point;
		perfectShotFXAnim.SetTrigger("Perfect");
	}


	
	/// <summary>
	/// Only the first touch is read. A shot needs CanFire, and the current wheel is deactivated
	/// before the ray test, whether it hits or misses.
	/// </summary>
	void CheckTouch(){
		if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began) {
			if (CharacterManager.state == "CanFire"){
				wheels[currentWheel].Deactivate();
				RayCheck();
			}
		}

		if (gameState == "Theme" || gameState == "Mission"){
			if (Input.touchCount > 0){
				if (Input.touches[0].phase == TouchPhase.Began){
					beganPos = Input.touches[0].position;
				}
				
				if (Input.touches[0].phase == TouchPhase.Ended){
					endPos = Input.touches[0].position;
					// Screen-space threshold separating swipes from taps; a left swipe advances
					// the theme and a right swipe goes back, each kept within 0 to themeCount - 1.
					if ((endPos - beganPos).magnitude >= 50.0f){
						if (endPos.x < beganPos.x && ThemeManager.tryingTheme < ThemeManager.themeCount - 1 && gameState == "Theme"){
							themeManager.NextTheme();
						}
						if (endPos.x > beganPos.x && ThemeManager.tryingTheme > 0 && gameState == "Theme"){
							themeManager.PreviousTheme();
						}
						
						// On the mission screen, a right swipe from the stats half goes back to
						// missions, and a left swipe from the missions half goes to stats.
						if (endPos.x > beganPos.x){
							if (missionStatsScroll.normalizedPosition.x > 0.5f && gameState == "Mission"){
								GoToMission();
							}
						}
						
						if (endPos.x < beganPos.x){
							if (missionStatsScroll.normalizedPosition.x < 0.5f && gameState == "Mission"){
								GoToStats();
							}
						}
					}
				}
			}
		}
	}

	public void UpdateScore(){
		scoreText.text = score.ToString();
	}
	
	/// <summary>
	/// After 0.15 s it records offset, sets a target one distance to the left, and switches Update
	/// into the Moving slide.
	/// </summary>
	public IEnumerator MoveToNextWheel(){
		yield return new WaitForSeconds(0.15f);
		offset = root.position.x;
		nextRootPos = root.position - new Vector3(distance, 0, 0);
		gameState = "Moving";
		timer = 0.0f;
	}
	
	/// <summary>
	/// currentWheel + 2 wrapped at 3 is the wheel just left behind: for currentWheel 0 that's 2,
	/// for 2 it's 1. It is reinitialised and placed at x = 9 at wheelPos[3]'s rolled height.
	/// </summary>
	void SpawnWheel(){
		int nextWheel;
		nextWheel = currentWheel + 2;
		if (nextWheel > 2) {
			nextWheel -= 3;
		}
		
		ShiftWheelPos();
		
		wheels[nextWheel].Init();
		wheels[nextWheel].transform.position = new Vector3(9, wheelPos[3].position.y, wheelPos[3].position.z);
		FixPos();
		lineManager.UpdatePositions();
		lineManager.UpdatePos();
	}
	
	/// <summary>
	/// Stores the position of the wheel behind the current one in slot 0 before that wheel is moved
	/// to the right.
	/// </summary>
	public void ShiftWheelPos(){
		int prevWheel;
		prevWheel = currentWheel-1;
		if (prevWheel == -1){
			prevWheel = 2;
		}
		wheelPos[0].position = wheels[prevWheel].transform.position;
	}
	
	/// <summary>
	/// Snaps the current, next and following wheels to x = -3, 3 and 9, keeping each wheel's y; it
	/// runs once the slide has ended.
	/// </summary>
	public void FixPos() {
		int wheelIndex;
		wheelIndex = currentWheel;
		wheels[wheelIndex].transform.position = new Vector3(-3, wheels[wheelIndex].transform.position.y, 0);
		
		wheelIndex++;
		if (wheelIndex == 3){
			wheelIndex = 0;
		}
		wheels[wheelIndex].transform.position = new Vector3(3, wheels[wheelIndex].transform.position.y, 0);
		
		wheelIndex++;
		if (wheelIndex == 3){
			wheelIndex = 0;
		}
		wheels[wheelIndex].transform.position = new Vector3(9, wheels[wheelIndex].transform.position.y, 0);
	}
	
	/// <summary>
	/// During the slide root.x - offset goes from 0 to -distance; with distance 6, the current
	/// wheel moves from 3 to -3, the next from 9 to 3, and the third from -3 to -9, ahead of
	/// SpawnWheel moving it to 9.
	/// </summary>
	public void FixPosWhileMoving(){
		int wheelIndex;
		wheelIndex = currentWheel;
		wheels[wheelIndex].transform.position = new Vector3(root.position.x - offset + 3, wheels[wheelIndex].transform.position.y, 0);
		
		wheelIndex++;
		if (wheelIndex == 3){
			wheelIndex = 0;
		}
		wheels[wheelIndex].transform.position = new Vector3(root.position.x - offset + 9, wheels[wheelIndex].transform.position.y, 0);
		
		wheelIndex++;
		if (wheelIndex == 3){
			wheelIndex = 0;
		}
		wheels[wheelIndex].transform.position = new Vector3(root.position.x - offset - 3, wheels[wheelIndex].transform.position.y, 0);
	}
	
	/// <summary>
	/// Rolls the next spawn height within ±yDelta of center.
	/// </summary>
	public void SpawnWheelPos(){
		wheelPos[3].position = new Vector3(9, center.position.y + Random.Range(-yDelta, yDelta), 0);
	}
	
	void CalculatePerfectShot(){
		nextWheel = currentWheel + 1;
		if (nextWheel == 3){
			nextWheel = 0;
		}
		
		// The length of the cross product of the unit wheel-to-wheel direction with the hit offset
		// is the hit point's perpendicular distance from the line joining the two centres.
		float value = (Vector3.Cross((wheels[nextWheel].transform.position - wheels[currentWheel].transform.position).normalized, (rayHit.point - wheels[currentWheel].transform.position))).magnitude;
		// With size 1, a distance of 0.3 gives 1 - 0.3 / 1.5 = 0.8; beyond 1.5 × size the result
		// is negative.
		acuracy = 1.0f - (value/(wheels[nextWheel].size*1.5f));
	}

	public void PerfectShot(){
		soundManager.PlayPerfectShotSound();
		curtainAnim.SetTrigger("Flash");
		perfectShotBadgeAnim.transform.position = rayHit.point;
		perfectShotBadgeAnim.SetTrigger("Perfect");
		perfectShotFXAnim.transform.position = rayHit.point;
		perfectShotFXAnim.SetTrigger("Perfect");
		perfectShotParticle.transform.position = rayHit.point;
		perfectShotParticle.Play();
	}
	
	/// <summary>
	/// Tests only the next wheel's collider, within 15 units. On a hit it records the landing
	/// point, makes that wheel current, rolls the next spawn height, shrinks startSize and sends
	/// the character flying. On a miss it flies to the first border hit, and SetFly is not called
	/// if no border is reached.
	/// </summary>
	void RayCheck(){
		ray.origin = character.transform.position;
		ray.direction = flyDirection;
		nextWheel = currentWheel + 1;
		if (nextWheel == 3){
			nextWheel = 0;
		}
		if (wheelColliders[nextWheel].Raycast(ray, out rayHit, 15.0f)){
			gameState = "Hit";

			CalculatePerfectShot();
			OptimizedMissionManager.state = "Shot";
			
			destination = rayHit.point;
			distanceAlongRay = Vector3.Distance(ray.origin, rayHit.point);

			// currentWheel advances before the flight starts, so everything after this treats the
			// landing wheel as current.
			currentWheel = nextWheel;
			SpawnWheelPos();
			wheels[currentWheel].HitFX();
			
			startSize *= 0.99f;
			if (startSize < minSize){
				startSize = minSize;
			}

			character.SetFly();
		} else {
			OptimizedMissionManager.state = "GameOver";
			gameState = "Miss";
			for (int i = 0; i < borders.Length; i++){
				if (borders[i].Raycast(ray, out rayHit, 15.0f)){
					destination = rayHit.point;
					distanceAlongRay = Vector3.Distance(ray.origin, rayHit.point);
					character.SetFly();
					return;
				}
			}
		}
	}
	
	public void MoreGame() {
		if (gameState == "GameOver") {
			Application.OpenURL("https://apps.example/developer/games");
		}
	}
	
	public void RateUs() {
		HideRateUs();
		Application.OpenURL("https://apps.example/app/wheel-dash");
	}
	
	/// <summary>
	/// Resets a run: counts the session and saves totalSession at once, hides overlays, lays the
	/// wheels out at x = -3, 3 and 9 with random heights, and sticks the character on wheel 0.
	/// </summary>
	public void Init(){
		System.GC.Collect();
		
		session++;
		totalSession++;
		sessionSinceLastAds++;

		PlayerPrefs.SetInt("TotalSession", totalSession);

		soundManager.timer = 0.0f;
		soundManager.UpdateVolume();
		
		root.gameObject.SetActive(true);
		popupAnim.gameObject.SetActive(false);
		popupFeedbackAnim.gameObject.SetActive(false);
		rateUsAnim.gameObject.SetActive(false);
		missionAnim.gameObject.SetActive(false);
		shareAnim.gameObject.SetActive(false);
		
		character.gameObject.SetActive(true);
		character.ResetColor();
		
		perfectInAGame = 0;
		
		acuracy = 0;
		startSize = 0.95f;
		currentWheel = 0;
		score = startScore;
		UpdateScore();
		timer = 0;
		root.position = Vector3.zero;

		gameState = "Ready";
		CharacterManager.state = "Sticking";
		
		wheelPos[0].position = new Vector3(-9.0f, center.position.y, 0);
		wheelPos[1].position = new Vector3(-3.0f, center.position.y + Random.Range(-yDelta, yDelta), 0);
		wheelPos[2].position = new Vector3(3.0f, center.position.y + Random.Range(-yDelta, yDelta), 0);
		wheelPos[3].position = new Vector3(9.0f, center.position.y + Random.Range(-yDelta, yDelta), 0);

		for (int i = 0; i < wheels.Length; i++){
			wheels[i].Init();
			wheels[i].transform.position = wheelPos[i+1].position;
			if (i == currentWheel){
				wheels[i].Activate();
			}
		}
		lineManager.StartCoroutine("UpdatePositions");

		// Places the character 1.57 × wheels[0].size above the current wheel's centre before
		// sticking it there.
		character.transform.position = new Vector3(wheels[currentWheel].transform.position.x, 
			wheels[currentWheel].transform.position.y + 1.57f*wheels[0].size, 0);
			
		character.StickToWheel(wheels[currentWheel].transform);
	    // Overrides the Sticking state set above, so the first shot is available right away.
	    CharacterManager.state = "CanFire";

		missionManager.Init();
		themeManager.bgMat.SetTexture("_MainTex", themeManager.bgTextures[ThemeManager.selectedTheme]);
	}
}
