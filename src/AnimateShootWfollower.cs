/*
 * Animator state behaviours that, when their attached state exits, write a fixed value into the
 * integer parameter "state": one value for AnimateShootDown and another for AnimateShootUp.
 */
using UnityEngine;

public class AnimateShootDown : StateMachineBehaviour {

    //OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("state", 115);
    }
}

public class AnimateShootUp : StateMachineBehaviour
{

    //OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("state", 125);
    }
}
