/*
 * Attack state behaviour that sets Variables.isAttack for its duration and, for a Player-tagged
 * animator, marks the PlayerController on the same object busy and disables its
 * CharacterController until exit.
 */
using UnityEngine;

public class MonkeyAttack : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Variables.isAttack = true;
        if (animator.transform.CompareTag("Player"))
        {
            animator.GetComponent<PlayerController>().isBusy = true;
            animator.GetComponent<CharacterController>().enabled = false;
        }
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        Variables.isAttack = false;
        if (animator.transform.CompareTag("Player"))
        {
            animator.GetComponent<PlayerController>().isBusy = false;
            animator.GetComponent<CharacterController>().enabled = true;
        }

        // Exit also restores normal time scale and zeroes both attack integers, whatever the tag.
        Time.timeScale = 1.0f;
        animator.SetInteger("superattack",0);
        animator.SetInteger("attack",0);
    }
}
