/*
 * Sets the logo's height from screen size on Awake, scaled to a 1080-wide reference; a 1080x1920
 * screen gives 750.
 */
using UnityEngine;

public class LogoPositioningManager : MonoBehaviour {

	void Awake () {
        GetComponent<RectTransform>().localPosition = new Vector3 (0f, (Screen.width + Screen.height) / 4f * 1080f / (float) Screen.width, 0f);
	}
}
