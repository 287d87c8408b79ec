/*
 * When the animator leaves the state this behaviour is on, stops the upgrade animation through the
 * ShopManagerNew on the GUI manager's object.
 */
using UnityEngine;

public class PreviewGlowAnimation : StateMachineBehaviour {

	override public void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		GUIManager.Instance.gameObject.GetComponent<ShopManagerNew>().StopUpgradeAnimation();
	}
}
