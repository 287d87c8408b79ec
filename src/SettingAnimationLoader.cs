/*
 * Plays the settings panel's incoming or outgoing Animator state by name on request, so Start must
 * have cached the Animator before either call.
 */
using UnityEngine;

public class SettingAnimationLoader : MonoBehaviour {
	private Animator anim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	public void loadSettingAnimation(){
		anim.Play("SettingIncomeAnimation");
	}
	public void stopSettinganimation(){
		anim.Play("SettingOutGoingnimation");
	}
}
