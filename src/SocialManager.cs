/*
 * Captures a screenshot for sharing, then posts it with a fixed message and link through an
 * iOS-only call; other platforms end the coroutine without posting. The screenshot is stored
 * statically and taken at the end of a frame, so it has to be captured before posting.
 */
using UnityEngine;
using System.Collections;

public class SocialManager : MonoBehaviour {

	public SceneManager sceneManager;

	public static Texture2D screenShot;

	string url = "https://apps.example/app/wheel-dash";

	public void TakeScreenShot(){
		StartCoroutine(CaptureScreen());
	}

	/// <summary>
	/// screenShot refers to ScreenCapture's shared texture, so a later capture overwrites it.
	/// </summary>
	IEnumerator CaptureScreen(){
		yield return new WaitForEndOfFrame();
		screenShot = null;
		screenShot = ScreenCapture.Capture();
	}

	IEnumerator PostToSNS(string network) {
	    if (Application.platform == RuntimePlatform.IPhonePlayer)
	    {
	        if(network == "Twitter"){
	            // Passes this object's name and a method name along with the text, link and image.
	            iOS_PostToServices.Tweet("Wheel Dash on iOS.",url,screenShot,name,"OnFinishedPostToService");
	        }
        
	        if(network == "Facebook"){
	            iOS_PostToServices.PostToFacebook("Wheel Dash on iOS.",url,screenShot,name,"OnFinishedPostToService");
	        }
	    } else {
	        yield break;
	    }
		
	}

	public void PostFacebook(){
		StartCoroutine(PostToSNS("Facebook"));
	}

	public void PostTwitter(){
		StartCoroutine(PostToSNS("Twitter"));
	}
}
