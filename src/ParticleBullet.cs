/*
 * Pushes any rigidbody hit by this object's particles directly away from it with a small fixed
 * force of 5.
 */
using UnityEngine;

public class ParticleBullet : MonoBehaviour {

    void OnParticleCollision(GameObject other)
    {
        Rigidbody body = other.GetComponent<Rigidbody>();
        if (body)
        {
            Vector3 direction = other.transform.position - transform.position;
            direction = direction.normalized;
            body.AddForce(direction * 5);
        }
    }
}
