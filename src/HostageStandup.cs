/*
 * On leaving this animator state, sets the integer parameter "state" to 2.
 */
using UnityEngine;

public class HostageStandup : StateMachineBehaviour {
	override public void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex  )
	{
		animator.SetInteger("state",2);
	}
}
