using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Walks its NavMeshAgent to a random point near it every wanderTimer seconds while enabled.
/// </summary>
public class WanderingAI : MonoBehaviour
{
    public float wanderRadius = 10f;
    public float wanderTimer = 5f;

    NavMeshAgent agent;
    float timer;

    void OnEnable()
    {
        agent = GetComponent<NavMeshAgent>();
        timer = wanderTimer;
    }

    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= wanderTimer && agent.isActiveAndEnabled && agent.isOnNavMesh)
        {
            agent.SetDestination(SingletonForScripts<LevelConfigurationManager>.Instance.RandomNavSphere(transform.position, wanderRadius, -1));
            timer = 0;
        }
    }
}
