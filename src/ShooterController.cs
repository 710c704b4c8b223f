/*
 * Controls an enemy shooter that faces the object tagged Player and switches its animator between
 * idle and shooting by distance. Bullets come from the animation: FireAnimationEvent spawns one
 * and, during gameplay, plays a sound and a muzzle effect. ShooterDead stops the aiming, and
 * ReleaseGun drops the gun as a physics body.
 */
using UnityEngine;
using UnityEngine.AI;

public class ShooterController : MonoBehaviour
{

    public GameObject bullet;
    public Transform bulletPosition;
    [SerializeField]
    GameObject Gun;
    [SerializeField]
    ParticleSystem gunShotEffect;

    Transform player, shooterTransform;
    public Animator shooterAnimator;

    float shootInterval, shootTimeStamp;
    public bool isFire;
    bool isDead, isRagdoll;

    private void Awake()
    {
        
    }

    void Start()
    {
        shooterTransform = transform;
        shooterAnimator = GetComponent<Animator>();
        shootTimeStamp = 0;
        shootInterval = 0.5f;
        player = GameObject.FindWithTag("Player").transform;
    }


    private void Update()
    {
        if (isFire)
        {
            if (!isDead)
            {
                transform.LookAt(player);
                // Keeps only the yaw from LookAt, so the shooter stays upright when the player is
                // higher or lower.
                transform.eulerAngles = new Vector3(0f, transform.eulerAngles.y, 0);
                if (!Variables.isLevelEnd)
                {
                    // Within 5 units the shoot animation runs; for example, at distance 4.9
                    // IsShoot is true, and at 5.0 the shooter falls back to idle.
                    if (Vector3.Distance(transform.position, player.position) < 5)
                    {
                        shooterAnimator.SetBool("IsIdle", false);
                        shooterAnimator.SetBool("IsShoot", true);
                        return;
                    }
                    else
                    {
                        shooterAnimator.SetBool("IsIdle", true);
                        shooterAnimator.SetBool("IsShoot", false);
                    }
                }
                else
                {
                    // After the level ends, the shooter keeps facing the player but stays idle.
                    shooterAnimator.SetBool("IsIdle", true);
                    shooterAnimator.SetBool("IsShoot", false);
                }
            }
        }
       

    }

    public void FireAnimationEvent()
    {
        GunShot();
    }

    void GunShot()
    {
        // The bullet is spawned in any game state; only the sound and the muzzle flash depend on
        // GAMEPLAY.
        GameObject bulletObj = Instantiate(bullet, bulletPosition.position, bulletPosition.transform.rotation);
        if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY)
        {
            if (UserPrefs.isSound)
            {
                SingeltonBase<SoundManager>.Instance.playOtherSound(2);
            }
            this.gunShotEffect.Stop();
            this.gunShotEffect.Play();
        }
    }

    public void ShooterDead()
    {
        isDead = true;
        if (UserPrefs.isSound)
        {
            SingeltonBase<SoundManager>.Instance.playNPCSound(0);
        }
        
    }

    public void ReleaseGun()
    {
        
        Gun.GetComponent<BoxCollider>().enabled = true;
        // Ignoring the player's box collider lets the dropped gun fall without hitting the player.
        Physics.IgnoreCollision(Gun.GetComponent<BoxCollider>(), player.GetComponent<BoxCollider>());
        Gun.transform.parent = null;
        Gun.GetComponent<Rigidbody>().isKinematic = false;
    }

   
}
