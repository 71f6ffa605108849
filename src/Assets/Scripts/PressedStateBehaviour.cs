/*
 * Animator state behaviour that sets the animator's "isOn" flag to true each time its state is
 * entered.
 */
using UnityEngine;

public class PressedStateBehaviour : StateMachineBehaviour
{
    override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("isOn", true);
    }
}
