/*
 * Character button that stores its index as the tried character and refreshes the preview.
 */
using UnityEngine;
using UnityEngine.UI;


public class ThemeButtonManager : MonoBehaviour {
	public int characterIndex;
	public int bgIndex;
	public ThemeManager themeManager;

	public void SetCharacter(){
		ThemeManager.tryingCharacter = characterIndex;
		themeManager.TryCharacter ();
	}
}
