using UnityEngine;

public class GunnerTransitionComplete : StateMachineBehaviour {
	// Called on the first frame the animator evaluates this state.
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.SetBool("inTransition", true);
	}

	// Called on the last frame the animator evaluates this state.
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
