/*
 * On idle entry for a Player-tagged animator, zeroes the superattack, attack and idle integers and
 * sets the parent PlayerController's isBusy to false.
 */
using UnityEngine;

public class IdleRobot : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        if(animator.transform.CompareTag("Player"))
        {
            animator.SetInteger("superattack", 0);
            animator.SetInteger("attack", 0);
            animator.SetInteger("idle", 0);
            animator.transform.parent.GetComponent<PlayerController>().isBusy = false;
        }
		
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		
	}
}
