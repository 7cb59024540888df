/*
 * Fires the animator's "Throb" trigger whenever any collider enters this object's trigger.
 */
using UnityEngine;

public class ButtonAnimation : MonoBehaviour {

	public Animator anim;

	void OnTriggerEnter(Collider other){
		anim.SetTrigger("Throb");
	}
}
