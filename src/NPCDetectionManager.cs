/*
 * AttackTarget picks the target and starts the animation. AttackHit, called later by the animation
 * event, applies the damage by tag: traffic cars through TrafficHealthManager, humans through
 * References' collision effect along this object's facing, and enemies through GotHit on every
 * IEnemyGeneralStats component. The target field carries the choice between the two calls and is
 * cleared after a hit.
 */
using UnityEngine;

/// <summary>
/// Attacks the nearest NPC within range: the Animator's "attack" number plays the attack, whose event
/// (AttackHit) deals the damage. With none in range, the tutorial's not-in-range popup shows.
/// </summary>
public class NPCDetectionManager : MonoBehaviour
{
    public float range = 4f;
    public float damage = 50f;

    Collider target;

    public void AttackTarget(Constants.AttackType attackType, int attack)
    {
        target = null;
        // Keeps the nearest collider with one of the three tags; for example, a Human at 3 and an
        // Enemy at 2 gives the Enemy.
        foreach (Collider col in Physics.OverlapSphere(transform.position, range))
        {
            if ((col.CompareTag("Human") || col.CompareTag("Enemy") || col.CompareTag("TrafficCar"))
                && (!target || Vector3.Distance(transform.position, col.transform.position) < Vector3.Distance(transform.position, target.transform.position)))
            {
                target = col;
            }
        }

        if (target)
        {
            transform.LookAt(target.transform);
            // Keeps only the yaw, so the body turns without tilting toward a target above or below
            // it.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
            GetComponent<Animator>().SetInteger("attack", attack);
        }
        else
        {
            SingletonForScripts<References>.Instance._tutorialManager.EnablePopupNotInRange();
        }
    }

    public void AttackHit()
    {
        if (!target)
        {
            return;
        }
        if (target.CompareTag("TrafficCar"))
        {
            target.GetComponent<TrafficHealthManager>().GetDamage(damage);
        }
        else if (target.CompareTag("Human"))
        {
            SingletonForScripts<References>.Instance.ApplyCollisionEffectEnemy(target, transform.forward, true);
        }
        else if (target.CompareTag("Enemy"))
        {
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
            {
                if (mb is IEnemyGeneralStats enemy)
                {
                    enemy.GotHit(damage);
                }
            }
        }
        target = null;
    }
}
