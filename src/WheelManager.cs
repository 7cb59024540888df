/*
 * Controls one wheel, which spins about z every frame at its speed times its direction. Init
 * resets the rotation and picks a random size, a random speed from the SceneManager ranges, a
 * random spin direction, and the selected theme's wheel sprites. The wheel can turn to face the
 * tagged Character object, fire a hit trigger named after the theme, and fade between active and
 * inactive looks through its fade Animator.
 */
using UnityEngine;

public class WheelManager : MonoBehaviour {
	//Values
	public int rotateDirection;
	public float size;
	public float speed;
	public float delayTime;
	public float shakeTime;
	public float shakeAmount;

	//Anim
	public Animator hitAnim;
	public Animator fadeAnim;

	//Wheel Inactive
	public GameObject inactiveObj;

	public Transform characterPos;

	//Scripts
	public SceneManager sceneManager;
	public ThemeManager themeManager;

	void Awake(){
		// Both references are found by tag, so objects tagged Character and SceneManager must
		// exist when Awake runs.
		characterPos = GameObject.FindGameObjectWithTag ("Character").transform;
		sceneManager = GameObject.FindGameObjectWithTag ("SceneManager").GetComponent<SceneManager> ();
	}

	void Update(){
        transform.Rotate(0, 0, speed * Time.deltaTime * rotateDirection);
	}

	public void LookAtCharacter(){
		// Points the wheel's up axis at the character while keeping its forward axis along world
		// z.
		Quaternion rotation = Quaternion.LookRotation(Vector3.forward, characterPos.position - transform.position);
		transform.rotation = rotation;
	}

	public void HitFX(){
		// The trigger name is the theme index as text; for example, theme 2 fires trigger "2".
		hitAnim.SetTrigger(ThemeManager.selectedTheme.ToString());
	}

	public void Init(){
		transform.rotation = Quaternion.identity;
		//Tamanho da Wheel
		size = Random.Range (SceneManager.startSize, sceneManager.maxSize);

		transform.localScale = new Vector3 (size, size, size);

		//Velocidade da Wheel
		speed = Random.Range(sceneManager.minSpeed, sceneManager.maxSpeed);

		//Direção que a Wheel vai girar
		if (Random.value < 0.5) {
			// Direction 1 is a positive z rotation, which pairs with the CCW sprites.
			rotateDirection = 1;
			GetComponent<SpriteRenderer>().sprite = themeManager.activeWheelCCWSprites [ThemeManager.selectedTheme];
			inactiveObj.GetComponent<SpriteRenderer>().sprite = themeManager.inactiveWheelCCWSprites [ThemeManager.selectedTheme];
		} else {
			rotateDirection = -1;
			GetComponent<SpriteRenderer>().sprite = themeManager.activeWheelCWSprites [ThemeManager.selectedTheme];
			inactiveObj.GetComponent<SpriteRenderer>().sprite = themeManager.inactiveWheelCWSprites [ThemeManager.selectedTheme];
		}

		// Jumps instantly to the wheelDeactivate state so the wheel starts with its inactive look.
		fadeAnim.CrossFadeInFixedTime (Animator.StringToHash ("wheelDeactivate"), 0f);
    }

	public void Activate(){
		fadeAnim.SetTrigger ("Activate");
	}

	public void Deactivate(){
		fadeAnim.SetTrigger ("Deactivate");
	}
}
