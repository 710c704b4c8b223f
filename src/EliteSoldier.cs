/*
 * Enemy controller that, each frame, either chases or shoots at the player found through the
 * References singleton, driving the isRun and shoot animator booleans and the NavMeshAgent
 * destination.
 */
using UnityEngine;

public class EliteSoldier : MonoBehaviour
{
    UnityEngine.AI.NavMeshAgent navmeshAgent;
    Animator animator;

    /// <summary>
    /// A distance of exactly 20 counts as in range, since only a strictly greater one starts the
    /// chase.
    /// </summary>
    public float AttackDistance = 20;

    void Start()
    {
        navmeshAgent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        DetectPlayer();
    }

    void DetectPlayer()
    {
        // Within AttackDistance the soldier stops running and shoots; the agent keeps its last
        // destination.
        if (Vector3.Distance(transform.position, SingletonForScripts<References>.Instance.player.transform.position) > AttackDistance)
        {
            animator.SetBool("isRun", true);
            animator.SetBool("shoot", false);

            // The run flags are already set, so a disabled agent still animates running but gets
            // no destination.
            if (!navmeshAgent.isActiveAndEnabled)
                return;

            navmeshAgent.SetDestination(SingletonForScripts<References>.Instance.player.transform.position);
        }
        else
        {
            animator.SetBool("isRun", false);
            animator.SetBool("shoot", true);
        }
    }
}
