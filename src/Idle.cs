/*
 * On entering the idle state, zeroes the superattack, attack and Idle integers and clears the
 * parent PlayerController's isBusy, but only when the animator's parent is Player-tagged and the
 * animator is not the named clone.
 */
using UnityEngine;

public class Idle : StateMachineBehaviour
{
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
        if(animator && animator.name != "ThunderMan-SuperVillian(Clone)" && animator.transform.parent.CompareTag("Player"))
        {
            animator.SetInteger("superattack", 0);
           animator.SetInteger("attack", 0);
	        animator.SetInteger("Idle", 0);
            if (animator.transform.parent.GetComponent<PlayerController>())
                animator.transform.parent.GetComponent<PlayerController>().isBusy = false;
        }
		
	}

	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		
	}
}
