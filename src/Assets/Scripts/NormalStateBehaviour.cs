using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The purpose of this class was originally to bind transition animations to "on" when a toggle was switched.
/// However, as it turns out, there is currently a bug in the layout API of unity where it does not listen to
/// certain animation updates if they're on the "Normal" state. However, other events such as selected and pressed
/// work fine. Thus it is unused.
///
/// The issue in question - https://forum.unity.com/threads/ui-active-state-of-an-element-not-updated-when-enabled.1099855/
/// </summary>
public class NormalStateBehaviour : StateMachineBehaviour
{
    /// <summary>
    /// This is cached on the first state entry. OnStateUpdate relies on OnStateEnter having run
    /// first.
    /// </summary>
    private Toggle toggle;       
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (toggle == null)
        {
            toggle = animator.gameObject.GetComponent<Toggle>();
        }
        
        // "isOn" must match a bool parameter name in the animator controller.
        animator.SetBool("isOn", toggle.isOn);
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetBool("isOn", toggle.isOn);
    }
}
