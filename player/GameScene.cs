// The scene, built in code: every object the game's scripts use, wired as the scene file would,
// with plain values and blank placeholder art. Run(line) plays one typed line and returns what a
// player would see.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Keeps the managers that Run and View need after loading. Each object lives in the static
/// PlayerLoop.objects, so a new Load drops an earlier scene's objects from the loop.
/// </summary>
public class GameScene {
	/// <summary>
	/// Sizes the wheel sprite arrays and the background textures. With 12 characters per theme it
	/// also gives 36 character buttons.
	/// </summary>
	public const int themes = 3;
	public SceneManager sceneManager;
	public CharacterManager character;
	public OptimizedMissionManager missionManager;
	public ThemeManager themeManager;
	public SoundManager soundManager;
	public IAPManager iapManager;
	public AdsManager adsManager;

	/// <summary>
	/// Each new GameObject adds itself to PlayerLoop.objects, so creation order here is the order
	/// in which Awake, Update and View visit objects. A null parent leaves the object at the root.
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] types) {
		var obj = new GameObject(name, types);
		obj.transform.SetParent(parent);
		return obj;
	}

	static T Add<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(T)).GetComponent<T>();

	static T Ui<T>(string name, Transform parent) where T : Component => Make(name, parent, typeof(RectTransform), typeof(T)).GetComponent<T>();

	static Sprite Art(string name) => new Sprite { name = name };

	/// <summary>
	/// Numbered copies: Art("WheelCW", 3) gives WheelCW0, WheelCW1 and WheelCW2, one per theme.
	/// </summary>
	static Sprite[] Art(string name, int count) => Enumerable.Range(0, count).Select(i => Art(name + i)).ToArray();

	/// <summary>
	/// Twenty entries, value(0) to value(19), one per mission of a kind: Table(i =&gt; 5 + 5 * i)
	/// gives 5, 10 ... 100.
	/// </summary>
	static int[] Table(Func<int, int> value) => Enumerable.Range(0, 20).Select(value).ToArray();

	// Loads the scene with PlayerPrefs kept in prefsPath, then runs Awake.
	public static GameScene Load(string prefsPath) {
		// Reset must come before Build, because each GameObject constructor adds to
		// PlayerLoop.objects and an earlier load's leftovers would otherwise still be updated.
		PlayerLoop.Reset();
		StoreEvents.OnItemPurchased = null;
		StoreEvents.OnRestoreTransactionsFinished = null;
		StoreEvents.OnSoomlaStoreInitialized = null;
		// A "video" line changes this static result, so each load starts again from Finished.
		Advertisement.viewerResult = ShowResult.Finished;
		PlayerPrefs.path = prefsPath;
		var scene = new GameScene();
		scene.Build();
		// Awake runs only after Build, so every field set there is in place before any script's
		// Awake runs.
		PlayerLoop.Awake();
		return scene;
	}

	void Build() {
		var game = Make("SceneManager", null, typeof(SceneManager));
		game.tag = "SceneManager";
		var s = sceneManager = game.GetComponent<SceneManager>();
		soundManager = Add<SoundManager>("SoundManager", null);
		adsManager = Add<AdsManager>("AdsManager", null);
		iapManager = Add<IAPManager>("IAPManager", null);
		// Not kept in a field, but the frame loop still calls its Awake and Update, and Press can
		// reach it by name.
		Add<GameCenterManager>("GameCenterManager", null);
		var social = Add<SocialManager>("SocialManager", null);
		themeManager = Add<ThemeManager>("ThemeManager", null);
		missionManager = Add<OptimizedMissionManager>("OptimizedMissionManager", null);
		Make("Camera", null, typeof(Camera), typeof(CameraSizeAdjust));

		s.minSpeed = 90;
		s.maxSpeed = 180;
		s.minSize = 0.7f;
		s.maxSize = 1.2f;
		s.yDelta = 1.5f;
		s.distance = 6;
		s.characterSpeed = 20;
		s.countDownTime = 3;
		s.switchSceneDuration = 0.5f;
		s.soundManager = soundManager;
		s.adsManager = adsManager;
		s.themeManager = themeManager;
		s.missionManager = missionManager;
		s.socialManager = social;
		s.curtainAnim = Add<Animator>("Curtain", null);

		// The borders around the view: left, right, top and bottom.
		s.borderObj = new GameObject("Border");
		// Each tuple is centre x, centre y, width and height: side walls at x = ±5.5 that are 40
		// tall, and top and bottom walls at y = ±9.4 that are 20 wide, all BoxColliders on one
		// object and 10 deep in z.
		foreach (var (x, y, w, h) in new[] { (-5.5f, 0f, 1f, 40f), (5.5f, 0f, 1f, 40f), (0f, 9.4f, 20f, 1f), (0f, -9.4f, 20f, 1f) }) {
			var border = s.borderObj.AddComponent<BoxCollider>();
			border.center = new Vector3(x, y, 0);
			border.size = new Vector3(w, h, 10);
		}

		// The playing field.
		var root = s.root = new GameObject("Root").transform;
		s.center = new GameObject("Center").transform;
		s.wheelPosParent = new GameObject("WheelPos").transform;
		s.wheelPos = Enumerable.Range(0, 4).Select(i => new GameObject("WheelPos" + i).transform).ToArray();
		foreach (var pos in s.wheelPos) {
			pos.SetParent(s.wheelPosParent);
		}
		s.wheels = new WheelManager[3];
		s.wheelShadows = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// The wheels sit under Root, so hiding Root at the end also stops their Update, which
			// the loop calls only for objects active in the hierarchy.
			var wheel = Make("Wheel" + i, root, typeof(SpriteRenderer), typeof(CapsuleCollider), typeof(WheelManager));
			var shape = wheel.GetComponent<CapsuleCollider>();
			// A height below twice the radius makes Unity treat the capsule as a sphere of radius
			// 1.5; direction 2 puts its axis along z.
			shape.radius = 1.5f;
			shape.height = 0;
			shape.direction = 2;
			var manager = s.wheels[i] = wheel.GetComponent<WheelManager>();
			manager.themeManager = themeManager;
			// Children of the wheel, so they show and hide with it.
			manager.inactiveObj = Make("Wheel" + i + " Inactive", wheel.transform, typeof(SpriteRenderer));
			manager.hitAnim = Add<Animator>("Wheel" + i + " Hit", wheel.transform);
			manager.fadeAnim = Add<Animator>("Wheel" + i + " Fade", wheel.transform);
			s.wheelShadows[i] = Make("Shadow" + i, root);
		}
		var player = Make("Character", root, typeof(SpriteRenderer), typeof(CharacterManager));
		player.tag = "Character";
		character = s.character = player.GetComponent<CharacterManager>();
		character.sceneManager = s;
		character.root = root;
		character.soundManager = soundManager;
		character.adsManager = adsManager;
		character.missionManager = missionManager;
		var line = s.lineManager = Add<LineManager>("Line", root);
		line.lineRenderer = line.gameObject.AddComponent<LineRenderer>();
		line.sceneManager = s;
		line.lineMat = new Material { name = "LineMaterial" };
		line.speed = 1;
		s.scoreText = Ui<Text>("Score", null);
		s.sceneObjs = new[] { root.gameObject, s.scoreText.gameObject };

		s.explodeParticle = Add<ParticleSystem>("Explosion", null);
		s.characterFXExplode = Add<Animator>("CharacterExplode", null);
		s.perfectShotBadgeAnim = Add<Animator>("PerfectBadge", null);
		s.perfectShotFXAnim = Add<Animator>("PerfectFX", null);
		s.perfectShotParticle = Add<ParticleSystem>("PerfectParticle", null);

		// The menu.
		var menu = Make("Menu", null, typeof(RectTransform)).transform;
		s.menuObjs = new[] { menu.gameObject };
		missionManager.missionIDMenuText = Ui<Text>("MissionIDMenu", menu);
		missionManager.missionDescriptionMenuText = Ui<Text>("MissionDescriptionMenu", menu);
		missionManager.missionWipMenuText = Ui<Text>("MissionWipMenu", menu);
		missionManager.skipBtn = Make("SkipButton", menu, typeof(RectTransform), typeof(Button));
		missionManager.skipTextAnim = Ui<Animator>("SkipText", menu);
		soundManager.musicMenu = Ui<Image>("MusicButton", menu);
		soundManager.soundMenu = Ui<Image>("SoundButton", menu);
		themeManager.characterMenu = Ui<Image>("CharacterMenu", menu);
		iapManager.removeAdsButton = Ui<Button>("RemoveAdsButton", menu);
		iapManager.restoreTextAnim = Ui<Animator>("RestoreText", menu);
		// The restore animator's object also gets a Text, so View lists that text while the menu
		// is shown.
		iapManager.restoreTextAnim.gameObject.AddComponent<Text>();
		Make("Logo", menu, typeof(RectTransform), typeof(LogoPositioningManager));
		var play = Make("PlayButton", menu, typeof(RectTransform), typeof(Animator), typeof(ButtonAnimation));
		play.GetComponent<ButtonAnimation>().anim = play.GetComponent<Animator>();
		missionManager.missionAccomplishedAnim = Ui<Animator>("MissionAccomplished", null);

		// Game over, popups, sharing.
		var over = Make("GameOver", null, typeof(RectTransform));
		s.gameOverObjs = new[] { over };
		s.scoreGameOver = Ui<Text>("ScoreGameOver", over.transform);
		s.perfectCountText = Ui<Text>("PerfectCount", over.transform);
		s.popupAnim = Ui<Animator>("Popup", null);
		s.popupFeedbackAnim = Ui<Animator>("PopupFeedback", null);
		s.rateUsAnim = Ui<Animator>("RateUs", null);
		s.shareAnim = Ui<Animator>("Share", null);
		social.sceneManager = s;
		adsManager.sceneManager = s;

		// The missions and stats screen.
		s.missionStatsScroll = Ui<ScrollRect>("MissionStats", null);
		// Missions and Stats sit under the scroll view, so hiding MissionStats at the end also
		// keeps their texts out of View.
		s.missionAnim = Ui<Animator>("Missions", s.missionStatsScroll.transform);
		s.statsAnim = Ui<Animator>("Stats", s.missionStatsScroll.transform);
		missionManager.missionIDText = Ui<Text>("MissionID", s.missionAnim.transform);
		missionManager.missionDescriptionText = Ui<Text>("MissionDescription", s.missionAnim.transform);
		missionManager.missionWipText = Ui<Text>("MissionWip", s.missionAnim.transform);
		s.bestScoreText = Ui<Text>("BestScore", s.statsAnim.transform);
		s.averageScoreText = Ui<Text>("AverageScore", s.statsAnim.transform);
		s.perfectShotCountText = Ui<Text>("PerfectShots", s.statsAnim.transform);
		s.levelSkippedText = Ui<Text>("LevelSkipped", s.statsAnim.transform);
		missionManager.sceneManager = s;

		// The mission table: 120 missions, six kinds, 20 of each.
		var m = missionManager;
		// scoreGreaterValue runs 5, 10 ... 100; scoreGreaterRepeat cycles 1, 2, 3; scoreGreaterRow
		// is 2 at even indexes and 1 at odd ones.
		m.scoreGreaterValue = Table(i => 5 + 5 * i);
		m.scoreGreaterRepeat = Table(i => 1 + i % 3);
		m.scoreGreaterRow = Table(i => i % 2 == 1 ? 1 : 2);
		m.psOnShotValue = Table(i => 1 + i);
		m.psOnShotRepeat = Table(i => 1 + i % 2);
		// psOnShotRow is 1 at indexes 2, 5, 8 ... 17 and 2 elsewhere.
		m.psOnShotRow = Table(i => i % 3 == 2 ? 1 : 2);
		// Built as ints 10, 15 ... 105, then cast to float for this field.
		m.surviveValue = Table(i => 10 + 5 * i).Select(v => (float)v).ToArray();
		m.surviveRepeat = Table(i => 1 + i % 2);
		// 1 at indexes 3, 7, 11, 15 and 19, and 2 elsewhere.
		m.surviveRow = Table(i => i % 4 == 3 ? 1 : 2);
		m.scoreTotalValue = Table(i => 20 + 20 * i);
		// Integer division makes each value appear twice: 1, 1, 2, 2 ... 10, 10.
		m.psInAGameValue = Table(i => 1 + i / 2);
		m.psInAGameRepeat = Table(i => 1 + i % 2);
		m.psInAGameRow = Table(i => i % 3 == 1 ? 1 : 2);
		m.psTotalValue = Table(i => 3 + 3 * i);
		m.mission = 12;
		m.wip2 = 1;

		// Themes: three, unlocked by missions 1, 7 and 13; twelve characters each.
		var t = themeManager;
		// Zero-based mission indexes: 0, 6 and 12 are missions 1, 7 and 13.
		t.conditionMissions = new[] { 0, 6, 12 };
		t.activeWheelCWSprites = Art("WheelCW", themes);
		t.activeWheelCCWSprites = Art("WheelCCW", themes);
		t.inactiveWheelCWSprites = Art("WheelCWOff", themes);
		t.inactiveWheelCCWSprites = Art("WheelCCWOff", themes);
		t.bgTextures = Enumerable.Range(0, themes).Select(i => new Texture { name = "Background" + i }).ToArray();
		t.bgMat = new Material { name = "BackgroundMaterial" };
		t.characterRenderer = player.GetComponent<SpriteRenderer>();
		var theme = Make("Theme", null, typeof(RectTransform)).transform;
		s.themeObjs = new[] { theme.gameObject };
		t.lockThemeText = Ui<Text>("LockText", theme);
		t.lockThemeTextAnim = t.lockThemeText.gameObject.AddComponent<Animator>();
		t.lockIcon = Make("LockIcon", theme, typeof(RectTransform));
		t.btnSelect = Make("SelectButton", theme, typeof(RectTransform), typeof(Button));
		t.characterSelectFX = Make("CharacterSelectFX", theme, typeof(RectTransform), typeof(Animator)).GetComponent<RectTransform>();
		t.selectAnim = t.characterSelectFX.GetComponent<Animator>();
		t.characterTheme = Add<SpriteRenderer>("CharacterTheme", theme);
		t.themeWheelSprite = Ui<Image>("ThemeWheel", theme);
		t.characterScroll = Ui<ScrollRect>("CharacterScroll", theme);
		t.btnLeft = Make("LeftButton", theme, typeof(RectTransform), typeof(Button));
		t.btnRight = Make("RightButton", theme, typeof(RectTransform), typeof(Button));
		// 36 buttons, theme by theme: index i is character i % 12 of theme i / 12. For example,
		// button 13 has bgIndex 1 and sits at x = 2600, 200 units apart.
		t.characters = new Image[themes * 12];
		for (int i = 0; i < t.characters.Length; i++) {
			var image = t.characters[i] = Ui<Image>("CharButton" + i, t.characterScroll.transform);
			image.sprite = Art("Character" + i);
			// Green falls with the index inside the theme: i = 13 gives 1 - 1/12 ≈ 0.92, and each
			// theme starts again at 1.
			image.color = new Color(1, 1 - i % 12 / 12f, 1, 1);
			image.transform.localPosition = new Vector3(i * 200, 0, 0);
			var button = image.gameObject.AddComponent<ThemeButtonManager>();
			button.characterIndex = i;
			button.bgIndex = i / 12;
			button.themeManager = t;
		}

		// Sound: the five sources and the switches' sprites.
		var sound = soundManager;
		sound.music = Add<AudioSource>("Music", sound.transform);
		sound.clickSound = Add<AudioSource>("ClickSound", sound.transform);
		sound.hitSound = Add<AudioSource>("HitSound", sound.transform);
		sound.boomSound = Add<AudioSource>("BoomSound", sound.transform);
		sound.perfectShotSound = Add<AudioSource>("PerfectSound", sound.transform);
		sound.musicOnSprite = Art("MusicOn");
		sound.musicOffSprite = Art("MusicOff");
		sound.soundOnSprite = Art("SoundOn");
		sound.soundOffSprite = Art("SoundOff");

		// What the scene starts with hidden.
		foreach (var hidden in new[] { root.gameObject, s.scoreText.gameObject, over, theme.gameObject, s.popupAnim.gameObject,
			s.popupFeedbackAnim.gameObject, s.rateUsAnim.gameObject, s.shareAnim.gameObject, s.missionStatsScroll.gameObject }) {
			hidden.SetActive(false);
		}
		// Each SetActive change logs a line; clearing here keeps those lines out of the first
		// View.
		PlayerLoop.log.Clear();
	}

	/// <summary>
	/// Sixty steps per second: 0.5 s gives 30 frames, 0.01 s rounds 0.6 up to 1 frame, and zero or
	/// a negative time runs none.
	/// </summary>
	public static void Frames(float seconds) {
		for (int i = 0; i < Math.Round(seconds * 60); i++) {
			PlayerLoop.Step();
		}
	}

	// A touch that begins this frame at the centre of the screen and ends the next, dx pixels aside.
	public static void Touch(float dx) {
		var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
		// Two frames are needed, one that sees the Began phase and one that sees Ended. Run passes
		// 0 for a tap and ±300 for a swipe.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = centre } };
		PlayerLoop.Step();
		Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(centre.x + dx, centre.y) } };
		PlayerLoop.Step();
		// Emptied afterwards, so later frames see no finger.
		Input.touches = new Touch[0];
	}

	// A button's OnClick: the public method on the named object's script, with the click sound.
	bool Press(string objectName, string method) {
		// Takes the first object with that name in creation order, active or not. On it, takes the
		// first MonoBehaviour with a public parameterless method of that name.
		var target = PlayerLoop.objects.FirstOrDefault(o => o.name == objectName)?.GetComponents<MonoBehaviour>()
			.FirstOrDefault(c => c.GetType().GetMethod(method, Type.EmptyTypes) != null);
		if (target == null) {
			return false;
		}
		soundManager.PlayClickSound();
		// DoNotWrapExceptions lets an exception from the method surface as itself, not inside a
		// TargetInvocationException.
		target.GetType().GetMethod(method, Type.EmptyTypes).Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		// One frame runs after the click, so Update and coroutines react before View.
		PlayerLoop.Step();
		return true;
	}

	public string Run(string line) {
		// Accepts tap, swipe left or right, wait <seconds>, video <ShowResult> or Object.Method; a
		// blank line returns nothing.
		var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return "";
		}
		if (line.Trim() == "tap") {
			Touch(0);
		} else if (words[0] == "swipe" && words.Length == 2 && (words[1] == "left" || words[1] == "right")) {
			Touch(words[1] == "left" ? -300 : 300);
		} else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
			Frames(seconds);
		} else if (words[0] == "video" && words.Length == 2 && Enum.TryParse(words[1], out ShowResult result)) {
			Advertisement.viewerResult = result;
		} else if (words.Length == 1 && line.Contains('.')) {
			var parts = line.Trim().Split('.');
			if (!Press(parts[0], parts[1])) {
				return "no button " + line + "\n";
			}
		} else {
			return "unknown line: " + line + "\n";
		}
		return View();
	}

	public string View() {
		// The log is printed and then emptied, so each entry appears in one view only.
		var view = new StringBuilder("[" + SceneManager.gameState + "]\n");
		foreach (var entry in PlayerLoop.log) {
			view.Append("  ").Append(entry).Append('\n');
		}
		PlayerLoop.log.Clear();
		// Only objects active in the hierarchy, in creation order; multi-line texts are joined
		// with " / ".
		foreach (var text in PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>()).Where(x => x != null)) {
			view.Append("  ").Append(text.name).Append(": ").Append(text.text.Replace("\n", " / ")).Append('\n');
		}
		foreach (var scroll in PlayerLoop.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<ScrollRect>()).Where(x => x != null)) {
			view.Append("  ").Append(scroll.name).Append(" scrolled to ").Append(scroll.normalizedPosition).Append('\n');
		}
		// The character and wheel positions appear only while Root, the playing field, is shown.
		if (sceneManager.root.gameObject.activeInHierarchy) {
			view.Append("  character ").Append(character.transform.position).Append(' ').Append(CharacterManager.state);
			foreach (var wheel in sceneManager.wheels) {
				view.Append(", ").Append(wheel.name).Append(' ').Append(wheel.transform.position);
			}
			view.Append('\n');
		}
		return view.ToString();
	}
}
