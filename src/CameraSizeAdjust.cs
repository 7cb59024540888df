/*
 * Sets the orthographic size to height/width times 5, so the view always spans 10 world units
 * across.
 */
using UnityEngine;

public class CameraSizeAdjust : MonoBehaviour {

	void Awake () {
		GetComponent<Camera>().orthographicSize = (float)Screen.height / (float)Screen.width * 5f;
	}
}
