/*
 * Loads the saved sound and music switches, turns them into volumes on the game's audio sources,
 * and swaps the menu button sprites to match. Each switch is a static int kept at 1 for off or -1
 * for on. A toggle flips the sign, then recomputes volumes, saves, and refreshes the sprites.
 */
using UnityEngine;
using UnityEngine.UI;


public class SoundManager: MonoBehaviour {		
	//Sprites
	[Header("Sprites -------------------------------")]
	public Sprite musicOnSprite;
	public Sprite musicOffSprite;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;

	//Botões
	[Header("Buttons -------------------------------")]
	public Image musicMenu;
	public Image soundMenu;

	//clips
	[Header("AudioClips ----------------------------")]
	public AudioSource music;
	public AudioSource clickSound;
	public AudioSource hitSound;
	public AudioSource boomSound;
	public AudioSource perfectShotSound;

	public static int soundOff;
	public static int musicOff;

	public static float soundVolume;
	public static float musicVolume;

	public float timer = 0;

	void Awake(){
		// PlayerPrefs returns 0 for a missing key, so a first run reads 0, which the checks below
		// turn into -1 (on).
		soundOff = PlayerPrefs.GetInt ("SoundOff");
		musicOff = PlayerPrefs.GetInt ("MusicOff");

		if (soundOff == 0) {
			soundOff = -1;
		}

		if (musicOff == 0) {
			musicOff = -1;
		}

		UpdateVolume ();
		UpdateSprites ();
		PlayMusic ();
	}

	public void PlayMusic(){
		music.Play ();
		timer = 0f;
	}

	public void LerpMusic(float timeToLerp){
		timer = timeToLerp;
	}

	public void PlayPerfectShotSound(){
		perfectShotSound.Play ();
	}

	public void PlayClickSound(){
		clickSound.Play ();
	}

	public void PlayBoomSound(){
		boomSound.Play ();
	}

	public void PlayHitSound(){
		hitSound.Play ();
	}

	public void UpdateVolume(){
		// Maps a switch to a volume: -1 gives (1+1)*0.5 = 1, and 1 gives 0.
		soundVolume = (1 - soundOff) * 0.5f;
		musicVolume = (1 - musicOff) * 0.5f;
			
		music.volume = musicVolume;
		clickSound.volume = soundVolume;
		boomSound.volume = soundVolume;
		hitSound.volume = soundVolume;
		// The perfect-shot sound plays at three quarters of the sound volume, so 0.75 when sound
		// is on.
		perfectShotSound.volume = soundVolume * .75f;
	}

	public void ToggleSound(){
		// Multiplying by -1 swaps 1 and -1. A 0 would stay 0, which is why Awake replaces it.
		soundOff *= -1;;

		UpdateVolume ();
		Save ();
		UpdateSprites ();
	}

	public void ToggleMusic(){
		musicOff *= -1;;

		UpdateVolume ();
		Save ();
		UpdateSprites ();
	}

	public void Save(){
		PlayerPrefs.SetInt ("SoundOff", soundOff);
		PlayerPrefs.SetInt ("MusicOff", musicOff);
	}

	public void UpdateSprites(){
		if (soundOff == 1) {
			soundMenu.sprite = soundOffSprite;
		} else {
			soundMenu.sprite = soundOnSprite;
		}

		if (musicOff == 1) {
			musicMenu.sprite = musicOffSprite;
		} else {
			musicMenu.sprite = musicOnSprite;
		}
	}
}
