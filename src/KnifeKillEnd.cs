/*
 * On leaving this animator state, resets the integer parameter animState to 0.
 */
using UnityEngine;

public class KnifeKillEnd : StateMachineBehaviour {
	override public void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex  )
	{
		animator.SetInteger("animState",0);
	}
}
