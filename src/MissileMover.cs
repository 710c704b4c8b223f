/*
 * Moves a missile and applies area damage when it lands. LaunchMissile must run first: it sets the
 * body, damage and exploder that the hit uses, and destroys the missile after lifeTime. On its
 * first collision the missile spawns an effect, damages everything within 10 units by tag and
 * removes itself.
 */
using System.Collections.Generic;
using Exploder;
using UnityEngine;

public class MissileMover : MonoBehaviour {
    public GameObject explosionEffect;

    Rigidbody rb;
    float damage;

    ExploderObject exploder;
    float damageRadius = 10f;

    public void LaunchMissile(float incomingDamage, float movementOffSet,float speed, float lifeTime, ExploderObject eo)
    {
        rb = GetComponent<Rigidbody>();
        // The impulse is speed times movementOffSet along forward; speed 20 with offset 1.5 gives
        // 30.
        rb.AddForce((transform.forward) * speed * movementOffSet, ForceMode.Impulse);

        damage = incomingDamage;

        exploder = eo;

        Destroy(gameObject, lifeTime);
    }

    private void OnCollisionEnter(Collision other)
    {
        if (explosionEffect)
        {
            GameObject effect = Instantiate(explosionEffect, transform.position, Quaternion.identity);

            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.ROCKETEXPLOSION);

            // The effect is removed after 2 seconds.
            Destroy(effect, 2);
        }

        MissileDamageArea(gameObject.transform.position, damageRadius);

        Destroy(gameObject);

    }

    void MissileDamageArea(Vector3 center, float radius)
    {
        // This returns every collider in range; an object with several colliders is handled once.
        Collider[] colliders = Physics.OverlapSphere(center, radius);
        HashSet<GameObject> handled = new HashSet<GameObject>();

        foreach (var col in colliders)
        {
            // Add returns false for an object already seen, which skips it.
            if (!handled.Add(col.gameObject))
            {
                continue;
            }
            if (col.gameObject.tag == "TrafficCar")
            {
                // Traffic cars take double damage, so 25 becomes 50.
                col.gameObject.GetComponent<TrafficHealthManager>().GetDamage(damage*2);
            }

            if (col.gameObject.tag == "Exploder")
            {
                Exploder(col.transform.position);
            }

            if (col.gameObject.tag == "Human")
            {
                col.gameObject.GetComponent<RagdollObjectRefrence>().ActivateRagdoll();
            }

            if(col.gameObject.tag == "Enemy")
            {
                MonoBehaviour[] mbs = col.gameObject.GetComponents<MonoBehaviour>();
                foreach (var mb in mbs)
                {
                    if (mb is IEnemyGeneralStats enemy)
                    {
                        // Enemies take the raw damage through GotHit.
                        enemy.GotHit(damage);
                    }
                }
            }
        }
    }

    public void Exploder(Vector3 hit)
    {
        // Same settings as the car's version: radius 7, about 20 fragments, force 10.
        exploder.transform.position = hit;
        exploder.ExplodeSelf = false;
        exploder.Force = 10;
        exploder.TargetFragments = 20;
        exploder.Radius = 7;
        exploder.UseForceVector = false;

        exploder.ExplodeRadius();
    }
}
