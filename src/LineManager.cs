/*
 * Feeds a five-point LineRenderer from wheel positions and scrolls its material to animate the
 * line. Slots 0 and 4 are fixed to SceneManager.wheelPos entries. Slots 1 to 3 take the three
 * wheels in cyclic order, starting at currentWheel via UpdatePositions or at the wheel before it
 * via AdjustIndex. One of these must run before Update, because UpdatePos reads every slot each
 * frame.
 */
using UnityEngine;
using System.Collections;

public class LineManager : MonoBehaviour {

	public LineRenderer lineRenderer;
    public SceneManager sceneManager;
	public Material lineMat;

    private GameObject[] posObjs;
    private int index;
    public float speed;
	private Vector2 offsetMat = Vector2.zero;

	void Awake () {
        posObjs = new GameObject[5];
        posObjs[0] = sceneManager.wheelPos[0].gameObject;
        posObjs[4] = sceneManager.wheelPos[3].gameObject;
    }

	
	void Update () {
		AnimateLineMat();
		UpdatePos();
    }

	public void AnimateLineMat(){
		offsetMat.x -= Time.deltaTime * speed;
		if (offsetMat.x < 0f){
			// Keeps the offset in [0, 1): at speed 2, a 0.1 s frame takes 0.1 to -0.1, which wraps
			// to 0.9.
			offsetMat.x += 1f;
		}
		lineMat.SetTextureOffset ("_MainTex", offsetMat);
	}

	public void UpdatePos(){
		for (int i = 0; i < 5; i++) {
			lineRenderer.SetPosition(i, posObjs[i].transform.position);
		}
	}

	public void UpdatePositions(){
		index = SceneManager.currentWheel;
        for (int i = 1; i < 4; i++)
        {
            posObjs[i] = sceneManager.wheels[index].gameObject;
            index++;
            // Wraps over the three wheels: currentWheel 2 fills slots 1 to 3 with wheels 2, 0, 1.
            if (index == 3)
            {
                index = 0;
            }
        }
    }

    IEnumerator AdjustIndex(){
        // A zero-second wait still yields, so the reindex happens on a later frame rather than
        // when the coroutine starts.
        yield return new WaitForSeconds(0f);
        // Starts one wheel back: currentWheel 0 gives index 2, so the slots take wheels 2, 0, 1.
        index = SceneManager.currentWheel-1;
        if (index == -1){
        	index = 2;
        }
        for (int i = 1; i < 4; i++) {
			posObjs[i] = sceneManager.wheels[index].gameObject;
			index++;
			if (index == 3){
				index = 0;
			}
		}
	}
	
}
