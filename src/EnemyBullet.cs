using UnityEngine;

/// <summary>
/// The shooter's bullet: flies forward and hurts the player it hits.
/// </summary>
public class EnemyBullet : MonoBehaviour
{
    public float speed = 30f;
    public float damage = 10f;
    public float lifeTime = 3f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            SingletonForScripts<References>.Instance.RoboHealthManager(damage);
            Destroy(gameObject);
        }
    }
}
