using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Starts the level: clears the level flags, hands the scene's player to References and puts it at the
/// current level's start point, and sets the game state to GAMEPLAY.
/// </summary>
public class LevelConfigurationManager : SingletonForScripts<LevelConfigurationManager>
{
    void Awake()
    {
        Variables.isLevelComplete = false;
        Variables.isLevelEnd = false;
        Variables.isLevelFail = false;

        References references = SingletonForScripts<References>.Instance;
        Transform player = GameObject.FindWithTag("Player").transform;
        references.player = player;
        references._playerControllerModified = player.GetComponent<PlayerControllerModified>();
        references._playerController = player.GetComponent<PlayerController>();
        references.RoboAnimator = player.GetComponent<Animator>();
        references._npcDetectionManager = player.GetComponent<NPCDetectionManager>();

        FindObjectOfType<PlayerAndLevelsPositionListener>().SetStart();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
    }

    // A random point of the ground within distance of origin.
    public Vector3 RandomNavSphere(Vector3 origin, float distance, int layerMask)
    {
        Vector3 randomPoint = Random.insideUnitSphere * distance + origin;
        NavMeshHit hit;
        NavMesh.SamplePosition(randomPoint, out hit, distance, layerMask);
        return hit.position;
    }
}
