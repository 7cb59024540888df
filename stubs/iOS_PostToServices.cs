// Stand-in for the iOS posting plugin (iOS_PostToServices): prints what would be posted.
using UnityEngine;

public static class iOS_PostToServices {
	public static void Tweet(string text, string url, Texture2D image, string objectName, string callback) {
		Post("Twitter", text, url, image);
	}

	public static void PostToFacebook(string text, string url, Texture2D image, string objectName, string callback) {
		Post("Facebook", text, url, image);
	}

	static void Post(string service, string text, string url, Texture2D image) {
		Debug.Log("[" + service + "] posts \"" + text + "\" " + url + " with a " + (image == null ? "missing" : image.width + "x" + image.height) + " image");
	}
}
