using UnityEngine;

public enum EnemyType
{
    Gangster,
    Beast
}

/// <summary>
/// Puts an enemy of the given type at a random ground point around the player.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public Transform player;
    public GameObject gangsterPrefab;
    public GameObject beastPrefab;

    public void SpawnEnemy(EnemyType type, float radius)
    {
        GameObject prefab = type == EnemyType.Gangster ? gangsterPrefab : beastPrefab;
        Vector3 position = SingletonForScripts<LevelConfigurationManager>.Instance.RandomNavSphere(player.position, radius, -1);
        Instantiate(prefab, position, Quaternion.identity);
    }
}
