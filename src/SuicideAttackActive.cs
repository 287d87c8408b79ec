/*
 * On leaving its attached animator state, sets the animator's suicideAttackActive bool to true.
 */
using UnityEngine;

public class SuicideAttackActive : StateMachineBehaviour {

    //OnStateExit is called before OnStateExit is called on any state inside this state machine
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("suicideAttackActive", true);
    }
}
