using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// An enemy's health. At 0 it dies once: the shooter stops and drops its gun, a ragdoll or the "Die"
/// animation takes over, the player gets the "Enemy" XP and the enemy is respawned later.
/// </summary>
public class EnemyHealthManager : MonoBehaviour, IEnemyGeneralStats
{
    public float health = 100;
    public float carHitDamagePerSpeed = 10;
    public float destroyDelay = 5;

    bool isDead;

    public void GotHit(float damage)
    {
        if (isDead)
        {
            return;
        }
        health -= damage;
        if (health <= 0)
        {
            health = 0;
            Die();
        }
    }

    public void HitByCar(float impactSpeed)
    {
        GotHit(impactSpeed * carHitDamagePerSpeed);
    }

    void Die()
    {
        isDead = true;
        ShooterController shooter = GetComponent<ShooterController>();
        if (shooter)
        {
            shooter.ShooterDead();
            shooter.ReleaseGun();
        }
        if (GetComponent<NavMeshAgent>())
        {
            GetComponent<NavMeshAgent>().enabled = false;
        }

        SingeltonBase<PlayerXpManager>.Instance.UpdatePlayerXp(SingeltonBase<PlayerXpManager>.Instance.GetScoreTagBased("Enemy"));
        SingletonForScripts<References>.Instance.ReInstantiateNpc(name);

        if (GetComponent<RagdollObjectRefrence>())
        {
            GetComponent<RagdollObjectRefrence>().JustActivateRagdoll();
        }
        else
        {
            tag = "Untagged";
            GetComponent<Animator>().SetBool("Die", true);
            Destroy(gameObject, destroyDelay);
        }
    }
}
