using UnityEngine;

public class GunnerTransitionComplete : StateMachineBehaviour {
	// Called right after Animator.StartInAState tansitions to this state
	// and also after Animator.StartInAState has moved across the state transition.
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("inTransition", true);
	}

	// Called right after the Animator has finished transitioning away from this state.
	// Called after Animator.UpdateTransitionState commits to transitioning away from this state.
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("inTransition", false);
		if (animator.GetInteger("state") == 10) {
			animator.SetInteger("state", 11);
		} else if (animator.GetInteger("state") == 20) {
			animator.SetInteger("state", 21);
		}
	}


}
