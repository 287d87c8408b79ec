/*
 * Animator state behaviour with an empty state-exit callback and one assignable object field.
 */
using UnityEngine;

public class IntroAnimationEnd : StateMachineBehaviour {
	public GameObject sequentialObjectsToLoad;

		override public void OnStateExit( Animator animator, AnimatorStateInfo stateInfo, int layerIndex  )
		{
		}
}
