/*
 * Spawns the Effects/FireExplosion resource here, with sound if enabled, on a Player collision;
 * the shared Variables.repetitionFire counter limits this to the first hit.
 */
using UnityEngine;

public class ExplosionEffectController : MonoBehaviour
{
    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        // Because the counter is shared, each new instance resets it to 0 in Start, which re-arms
        // the explosion for all of them.
        Variables.repetitionFire = 0;
        player = GameObject.FindWithTag("Player");
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player") && Variables.repetitionFire.Equals(0))
        {
            Instantiate(Resources.Load("Effects/FireExplosion"), transform.position, Quaternion.identity);
            if (UserPrefs.isSound)
            {
                SoundManager.Instance.playBreakableSound(0);
                SoundManager.Instance.playOtherSound(5);
            }
            Variables.repetitionFire += 1;
        }
    }
}
