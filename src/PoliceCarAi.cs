/*
 * Drives a NavMesh car toward the object tagged Player until it comes within DetectionDistance. It
 * then stops the agent and releases the PoliceMan object into the scene. Nothing in this class
 * clears the two flags, so the chase does not restart.
 */
using UnityEngine;
using UnityEngine.AI;
public class PoliceCarAi : MonoBehaviour
{
    public float DetectionDistance;
    public GameObject PoliceMan;
    private NavMeshAgent _agent;

    private Transform _player;

    private bool lookForPlayer;
    private bool Active;

    void Start()
    {
        _agent = GetComponent<NavMeshAgent>();
        if (GameObject.FindWithTag("Player"))
        {
            _player = GameObject.FindWithTag("Player").transform;
        }
    }

    void Update()
    {
        if (!lookForPlayer && !Active && _agent.isOnNavMesh)
        {
            if (_player != null)
            {
                _agent.SetDestination(_player.position);
            }
            else
            {
                // With no Player in the scene yet, the frame ends early and the lookup is retried
                // next frame.
                if (!GameObject.FindWithTag("Player"))
                    return;


                if (GameObject.FindWithTag("Player"))
                {
                    _player = GameObject.FindWithTag("Player").transform;
                }
            }
        }



        if (_player != null && Vector3.Distance(transform.position, _player.position) < DetectionDistance && !Active)
        {
            Active = true;
            lookForPlayer = true;
            if (_agent.isActiveAndEnabled)
            {
                _agent.Stop();
            }

            PoliceMan.SetActive(true);
            // Unparenting keeps the PoliceMan from moving along with the car.
            PoliceMan.transform.SetParent(null);
        }
    }
}
