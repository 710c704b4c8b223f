/*
 * Animator state behaviour that raises the shared Variables.isAttack flag while the state runs
 * and, for a Player-tagged animator, holds the PlayerController's isBusy true until exit, when the
 * attack integer is also zeroed.
 */
using UnityEngine;

public class Attack : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Variables.isAttack = true;
        if (animator.transform.CompareTag("Player") )
        {
            animator.GetComponentInParent<PlayerController>().isBusy = true;
        }
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("attack", 0);
        Variables.isAttack = false;
        if (animator.transform.CompareTag("Player"))
        {
            animator.GetComponentInParent<PlayerController>().isBusy = false;
        }
    }
}
