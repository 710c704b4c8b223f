/*
 * Animator state behaviour whose enter, update and exit callbacks are all empty, so attaching it
 * to a state changes nothing.
 */
using UnityEngine;

public class DragonShift : StateMachineBehaviour
{
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    override public void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
