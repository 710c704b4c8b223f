using UnityEngine;

/// <summary>
/// A traffic car's health. At 0 the car is wrecked once and the player gets the "TrafficCar" XP.
/// </summary>
public class TrafficHealthManager : MonoBehaviour
{
    public float health = 100;

    public void GetDamage(float damage)
    {
        if (health <= 0)
        {
            return;
        }
        health -= damage;
        if (health <= 0)
        {
            health = 0;
            References references = SingletonForScripts<References>.Instance;
            Vector3 direction = (transform.position - references.player.position).normalized;
            references.ApplyCollisionEffectVehicle(GetComponent<Collider>(), direction, true);
            SingeltonBase<PlayerXpManager>.Instance.UpdatePlayerXp(SingeltonBase<PlayerXpManager>.Instance.GetScoreTagBased("TrafficCar"));
        }
    }
}
