/*
 * Tests the theme and sound screens by driving a loaded game scene through named actions, swipes
 * and waits, then checking static state and sprite, texture and volume names. Themes builds the
 * theme screen for a given mission. Each test starts from Play.Load. Reloading with fresh: false
 * keeps saved choices, so theme, character and sound settings can be checked across a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ThemeSoundTests {
	/// <summary>
	/// The mission is set before the cheat and theme load run, so both steps see it. The
	/// half-second wait lets the screen settle before anything is asserted.
	/// </summary>
	static GameScene Themes(int mission = 0) {
		var scene = Play.Load();
		scene.missionManager.mission = mission;
		scene.Run("OptimizedMissionManager.Cheat");
		scene.Run("SceneManager.LoadTheme");
		scene.Run("wait 0.5");
		return scene;
	}

	[Fact]
	public void ThemeScreenOpensOnTheSelectedTheme() {
		var scene = Themes();
		Assert.Equal("Theme", SceneManager.gameState);
		Assert.True(scene.sceneManager.themeObjs[0].activeSelf);
		Assert.Equal("WheelCW0", scene.themeManager.themeWheelSprite.sprite.name);
		Assert.True(scene.themeManager.btnSelect.activeSelf);
		Assert.False(scene.themeManager.lockIcon.activeSelf);
	}

	[Fact]
	public void ThemeLockedUntilItsMissionIsReached() {
		var scene = Themes();
		scene.Run("swipe left");
		Assert.Equal(1, ThemeManager.tryingTheme);
		Assert.Equal("Complete mission 6 to unlock this theme!", scene.themeManager.lockThemeText.text);
		Assert.True(scene.themeManager.lockIcon.activeSelf);
		Assert.False(scene.themeManager.btnSelect.activeSelf);
		// Starting again at mission 6 meets the unlock condition shown in the lock text, so theme
		// 1 shows the select button instead of the lock.
		scene = Themes(6);
		scene.Run("swipe left");
		Assert.False(scene.themeManager.lockIcon.activeSelf);
		Assert.False(scene.themeManager.lockThemeText.gameObject.activeSelf);
		Assert.True(scene.themeManager.btnSelect.activeSelf);
	}

	[Fact]
	public void ThemeMovesStayWithinTheFirstAndLast() {
		var scene = Themes();
		scene.Run("swipe right");
		Assert.Equal(0, ThemeManager.tryingTheme);
		// One more swipe than there are themes would pass the end, so the index must stop at
		// themes - 1 rather than wrap.
		for (int i = 0; i < GameScene.themes + 1; i++) {
			scene.Run("swipe left");
		}
		Assert.Equal(GameScene.themes - 1, ThemeManager.tryingTheme);
		// The preview background follows the theme being tried, before any SetTheme.
		Assert.Equal("Background2", scene.themeManager.bgMat.GetTexture("_MainTex").name);
		// The arrow buttons, pressed again while the scroll still moves.
		for (int i = 0; i < GameScene.themes + 1; i++) {
			scene.Run("ThemeManager.PreviousTheme");
		}
		Assert.Equal(0, ThemeManager.tryingTheme);
		for (int i = 0; i < GameScene.themes + 1; i++) {
			scene.Run("ThemeManager.NextTheme");
		}
		Assert.Equal(GameScene.themes - 1, ThemeManager.tryingTheme);
	}

	[Fact]
	public void CharacterKeepsItsPlaceAcrossThemes() {
		var scene = Themes();
		// Character 5 on theme 0 becomes 17 on theme 1 and 5 again on return, an offset of 12
		// between these two themes.
		scene.Run("CharButton5.SetCharacter");
		Assert.Equal("Character5", scene.themeManager.characterTheme.sprite.name);
		scene.Run("swipe left");
		Assert.Equal(17, ThemeManager.tryingCharacter);
		Assert.Equal("Character17", scene.themeManager.characterTheme.sprite.name);
		scene.Run("swipe right");
		Assert.Equal(5, ThemeManager.tryingCharacter);
	}

	[Fact]
	public void SetThemeIsKeptForTheGameAndARestart() {
		var scene = Themes(6);
		scene.Run("swipe left");
		scene.Run("CharButton15.SetCharacter");
		// SetTheme commits theme 1 and character 15, which the menu background, the wheel sprites
		// and the reload then reflect.
		scene.Run("ThemeManager.SetTheme");
		scene.Run("SceneManager.LoadMenuFromTheme");
		scene.Run("wait 0.5");
		Assert.Equal("Menu", SceneManager.gameState);
		Assert.Equal("Background1", scene.themeManager.bgMat.GetTexture("_MainTex").name);
		scene.Run("SceneManager.LoadSceneFromMenu");
		scene.Run("wait 0.3");
		Assert.All(scene.sceneManager.wheels, w => Assert.EndsWith("1", w.GetComponent<SpriteRenderer>().sprite.name));
		scene = Play.Load(fresh: false);
		Assert.Equal(1, ThemeManager.selectedTheme);
		Assert.Equal("Character15", scene.themeManager.characterMenu.sprite.name);
		Assert.Equal("Character15", scene.character.GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void SoundAndMusicSwitchesAreSaved() {
		var scene = Play.Load();
		var sound = scene.soundManager;
		Assert.Equal(0.75f, sound.perfectShotSound.volume);
		scene.Run("SoundManager.ToggleSound");
		scene.Run("SoundManager.ToggleMusic");
		Assert.Equal(new[] { 0f, 0f, 0f, 0f, 0f }, new[] { sound.music, sound.clickSound, sound.hitSound, sound.boomSound, sound.perfectShotSound }.Select(a => a.volume));
		Assert.Equal("SoundOff", sound.soundMenu.sprite.name);
		Assert.Equal("MusicOff", sound.musicMenu.sprite.name);
		scene = Play.Load(fresh: false);
		sound = scene.soundManager;
		Assert.Equal(0f, sound.clickSound.volume);
		Assert.Equal("MusicOff", sound.musicMenu.sprite.name);
		// The click that answers the toggle is played at volume 0, before sound is restored. Only
		// music stays muted afterwards.
		Assert.Contains("ClickSound plays at volume 0", scene.Run("SoundManager.ToggleSound"));
		Assert.Equal(1f, sound.hitSound.volume);
		Assert.Equal("SoundOn", sound.soundMenu.sprite.name);
		Assert.Equal(0f, sound.music.volume);
	}
}
