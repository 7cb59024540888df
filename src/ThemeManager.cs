/*
 * Drives the theme and character picker. It loads the saved choice, steps through themes, and
 * previews each theme's wheel sprite, background and character, locking themes whose required
 * mission is not yet reached. Characters sit twelve per theme in one array, so a character index
 * is theme * 12 + slot. A scroll view eases toward the tried theme while the static timer climbs
 * from above 0 to 1. SetTheme saves the tried theme and character to PlayerPrefs, and GetInfos
 * reads them back on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThemeManager : MonoBehaviour {
	//Character Renderer
	public SpriteRenderer characterRenderer;
	public static int selectedCharacterColor;

	//Theme actual selected/trying
	public static int selectedTheme;
	public static int tryingTheme;
	public static int tryingCharacter;
	public static int themeCount;

	public int[] conditionMissions;

	//Wheel sprites
	public Sprite[] activeWheelCWSprites;
	public Sprite[] activeWheelCCWSprites;
	public Sprite[] inactiveWheelCWSprites;
	public Sprite[] inactiveWheelCCWSprites;

	//BackGround material
	public Texture[] bgTextures;
	public Material bgMat;

	//Nome do tema
	public Animator lockThemeTextAnim;
	public Text lockThemeText;
	public GameObject lockIcon;
	public GameObject btnSelect;

	public Vector2 newScrollPos;
	public static float timer = 0;
	public Image[] characters;
	public RectTransform characterSelectFX;
	public Animator selectAnim;
	
	public SpriteRenderer characterTheme;
	public Image characterMenu;

	public SpriteRenderer[] activePlayingWheelSprites;
	public SpriteRenderer[] inactivePlayingWheelSprites;

	public Image themeWheelSprite;

	public ScrollRect characterScroll;

	public GameObject btnLeft;
	public GameObject btnRight;

	void Awake(){
		// There is one unlock-mission entry per theme, so its length gives the theme count used by
		// the bounds checks and scroll maths.
		themeCount = conditionMissions.Length;
		GetInfos ();
	}

	void Update(){
		// Hides the left arrow near the start of the scroll and the right arrow near its end.
		if (characterScroll.normalizedPosition.x >= 0.1f) {
			btnLeft.SetActive (true);
		} else {
			btnLeft.SetActive (false);
		}

		if (characterScroll.normalizedPosition.x <= 0.9f) {
			btnRight.SetActive (true);
		} else {
			btnRight.SetActive (false);
		}

		SetCharacterScroll ();
	}

	public void GetInfos(){
		// With nothing saved, both keys read as 0, giving the first theme and character.
		selectedCharacterColor = PlayerPrefs.GetInt ("CharacterColor");
		selectedTheme = PlayerPrefs.GetInt("SelectedTheme");
		characterRenderer.sprite = characters [selectedCharacterColor].sprite;
		characterRenderer.color = characters [selectedCharacterColor].color;
		characterMenu.color = characters [selectedCharacterColor].color;
		characterMenu.sprite = characters [selectedCharacterColor].sprite;
	}

	void SetCharacterScroll(){
		// A timer of 0 means idle. It advances by twice the frame time, so the ease lasts about
		// half a second before snapping exactly onto the target.
		if (timer > 0) {
			characterScroll.normalizedPosition = Vector2.Lerp (characterScroll.normalizedPosition, newScrollPos, timer);

			timer += Time.deltaTime * 2;
			if (timer >= 1) {
				timer = 0;
				characterScroll.normalizedPosition = newScrollPos;
			}
		}
	}

	public void NextTheme(){
		if (tryingTheme >= themeCount - 1) { return; }
		tryingTheme++;
		// Keeps the same slot inside the new theme's block of twelve. For example, slot 5 in theme
		// 0 (index 5) becomes index 17 in theme 1.
		tryingCharacter = (tryingCharacter % 12) + tryingTheme * 12;
		// Scroll x runs from 0 at the first theme to 1 at the last; with 3 themes, theme 1 gives
		// 0.5.
		newScrollPos = new Vector2 ((float)tryingTheme / (float)(themeCount - 1), 1);
		// Making the timer positive starts the scroll ease in SetCharacterScroll.
		timer += Time.deltaTime;
		TryTheme ();
	}

	public void PreviousTheme(){
		if (tryingTheme <= 0) { return; }
		tryingTheme--;
		tryingCharacter = (tryingCharacter % 12) + tryingTheme * 12;
		newScrollPos = new Vector2 ((float)tryingTheme / (float)(themeCount - 1), 1);
		timer += Time.deltaTime;
		TryTheme ();
	}

	public void SetTheme(){
		selectedTheme = tryingTheme;
		selectedCharacterColor = tryingCharacter;
		SetCharacterColor ();
		PlayerPrefs.SetInt ("SelectedTheme", selectedTheme);
		PlayerPrefs.SetInt ("CharacterColor", selectedCharacterColor);
	}

	public void TryTheme(){
		//Selecionar a barrinha
		themeWheelSprite.sprite = activeWheelCWSprites [tryingTheme];

		//Se não atingir a condição pra ter o tema
		if (OptimizedMissionManager.currentMission < conditionMissions[tryingTheme]) {
			// Locked theme: show the unlock message, hide the selection frame and the select
			// button, and show the lock icon.
			lockThemeText.gameObject.SetActive (true);
			lockThemeText.text = "Complete mission " + conditionMissions[tryingTheme].ToString() + " to unlock this theme!";
			lockThemeTextAnim.SetTrigger ("Success");
			characterSelectFX.gameObject.SetActive (false);
			lockIcon.SetActive (true);
			btnSelect.SetActive (false);
		} else {
			characterSelectFX.gameObject.SetActive (true);
			lockIcon.SetActive (false);
			btnSelect.SetActive (true);
			lockThemeText.gameObject.SetActive (false);
		}

		TryCharacter ();

		// Swaps the texture on the shared background material to the tried theme's texture.
		bgMat.SetTexture ("_MainTex", bgTextures [tryingTheme]);
	}

	public void TryCharacter(){
		characterTheme.color = characters [tryingCharacter].color;
		characterTheme.sprite = characters [tryingCharacter].sprite;
		characterSelectFX.localPosition = characters [tryingCharacter].GetComponent<RectTransform> ().localPosition;

		// The selection frame shows only when the tried theme is unlocked, using the same test as
		// TryTheme.
		characterSelectFX.gameObject.SetActive (OptimizedMissionManager.currentMission >= conditionMissions[tryingTheme]);
		selectAnim.SetTrigger ("Throb");
	}

	public void SetCharacterColor(){
		// Applies the tried character to the player sprite, the menu icon and the preview, then
		// saves it.
		selectedCharacterColor = tryingCharacter;
		
		characterRenderer.color = characters [selectedCharacterColor].color;
		characterRenderer.sprite = characters [selectedCharacterColor].sprite;

		characterMenu.color = characters [selectedCharacterColor].color;
		characterMenu.sprite = characters [selectedCharacterColor].sprite;

		characterTheme.color = characters [selectedCharacterColor].color;
		characterTheme.sprite = characters [selectedCharacterColor].sprite;

		PlayerPrefs.SetInt("CharacterColor", selectedCharacterColor);
	}
}
