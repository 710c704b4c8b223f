/*
 * Drives a mech-style player character on a touch device: walking, aiming and firing three
 * weapons, the follow camera, and the change into a car. Each Update reads touches and two
 * joystick axes to decide shootingMode, and AimAdjust and CameraAdjust then reparent, tilt and
 * zoom the camera around the shootingCam/shootingCamPivot rig. FixedUpdate applies movement and,
 * once the entry delay has passed, calls FireWeapon, which casts rays from the camera to aim and
 * to deal damage. LateUpdate writes the bone pitch after the Animator has posed it. TransformToCar
 * and Death set isBusy, which stops those loops and only orbits the camera until RoboToCar hands
 * control to the car and deactivates this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class PlayerControllerModified : MonoBehaviour
{
    //Provide reference to the camera the shooting and the normal cameras;
    public Transform shootingCam;
    public Transform normalCam;

    //Bone that is rotated while aiming
    public Transform rotationalBone;

    //This is transform that rotates with the camera so it is used to translate the view angles to all related game objects like joystick etc 
    public Transform shootingCamPivot;

    //This curve will be used to lerp the fov for the shooting mode
    public AnimationCurve camSmoothingCurve;

    //The layers used for aiming the shots
    public LayerMask aimLayerMask;

    public GameObject tranformationChar;
    public GameObject mainChar;

    // UI Reference for the firing joy stick 
    Vector3 shootingJoystickIntialPosition;
    /// <summary>
    /// Moved to the firing finger while shooting and put back at shootingJoystickIntialPosition
    /// when shooting ends.
    /// </summary>
    GameObject shootingJoystick;

    //All possible weapons the player can have to attack oppents 
    public GameObject[] arrWeapons;
    /// <summary>
    /// The order matters: UnHideNewWeapon steps through these in a cycle, and each value's position
    /// matches its index in arrWeapons and weaponSprites.
    /// </summary>
    enum Weapons { MachineGun, LaserGun, MisileLauncher }
    Weapons currentWeapon;
    /// <summary>
    /// True from the switch button press until SwitchWeaponComplete runs; while set, touch
    /// handling, a second switch and the car change are blocked.
    /// </summary>
    bool switchingWeapon;

    public GameObject stompEffect;
    //The ui sprite to represent the crosshair in shooting mode 
    public Sprite aimSpriteRed;
    public Sprite aimSpriteGreen;
    /// <summary>
    /// Degrees of yaw per unit of the ShootingH axis, used for both the character (RotatePlayer)
    /// and the camera (CameraAdjust).
    /// </summary>
    public float hRotationSpeed = 1f;
    public float vRotationSpeed = 1f;

    public Sprite[] weaponSprites;

    public AudioSource footSound;
    /// <summary>
    /// When true, touches never start shooting mode, and shootingMode is cleared each frame the
    /// weapon-switch or jump gate is open.
    /// </summary>
    public bool disableShoot;

    /// <summary>
    /// Height units per unit of the ShootingV axis when moving the camera up and down outside
    /// shooting mode.
    /// </summary>
    public float vRotationCameraSpeed = 1f;

    //multiple with horizontal movement input to calculate the player movement speed
    public float normalMoveSpeed = 1f;
    public float shootMoveSpeed = 1f;

    //The camera follow script
    UnityStandardAssets.Utility.SmoothFollow sf;

    //How fast the camera will zoom and lerp in and out 
    public float cameraMoveInSmoothing = 1f;

    //The duration of the animation to be played before shooting
    public float shootAnimationPlayWait = 0.5f;

    //player aim adjust when entering shooting mode
    bool aimAdjustOnce = true;
    /// <summary>
    /// Set and cleared by Update from the firing touch; almost every other method branches on it.
    /// </summary>
    [HideInInspector] public bool shootingMode = false;

    //bones rotation values
    bool boneAdjust = false;
    bool rotatePlayer = false;

    //input axis
    float vShooting = 0f;
    float hShooting = 0f;

    /// <summary>
    /// Signed pitch in degrees, kept between -24.702 and 24.702 by BoneAdjust.
    /// </summary>
    float zRotationValue = 0f;

    //delay before shooting if the player has just entered shooting mode
    float initialShootDealy = 1f;

    /// <summary>
    /// Time.time after which the next damaging shot may fire; 0 lets the next shot fire at once.
    /// </summary>
    float weaponCurrentShootRate;
    float weaponCurrentSoundRate;

    /// <summary>
    /// Camera height fed to the follow script outside shooting mode; in shooting mode it is
    /// recomputed from the pivot pitch so the height matches when shooting ends.
    /// </summary>
    float camHeight = 1.8f;

    Animator myAnimator;
    Camera mainCam;

    //this is for the  camera shake component 
    CameraShake cameraShake;

    /// <summary>
    /// Hit from the damage raycast, which uses the weapon's own layer mask; cameraHit holds the
    /// aiming raycast that uses aimLayerMask.
    /// </summary>
    RaycastHit weaponHit;
    RaycastHit cameraHit;

    UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl tpu;
    UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter tpc;

    /// <summary>
    /// Movement input used only in shooting mode, copied from the movement joystick in Update and
    /// applied as forces in ShootMovement.
    /// </summary>
    float shootHorizontalMovement;
    float shootVerticleMovement;

    Rigidbody rb;
    AudioSource myAudio;

    /// <summary>
    /// While isBusy, FixedUpdate orbits the camera only when this is true.
    /// </summary>
    bool rotateCam;
    bool isLevelComplete;

    /// <summary>
    /// Stored so RoboToCar can restore the camera offset that TransformToCar and Death overwrite.
    /// </summary>
    Vector3 normalOriginalCamPos;
    float normalCamDistance;

    /// <summary>
    /// All references come from the References singleton, so it must already exist when this runs;
    /// the first entry of arrWeapons is shown to match the starting MachineGun value.
    /// </summary>
    void Start()
    {
        exploder = References.Instance.exploder.GetComponent<Exploder.ExploderObject>();

        currentWeapon = Weapons.MachineGun;

        weaponCurrentSoundRate = 0;
        weaponCurrentShootRate = 0;

        // UI Reference for the firing joy stick 

        shootingJoystick = References.Instance.shootingJoystick;

        sf = References.Instance.sf;

        // arrWeapons needs at least three entries, since other methods index 0, 1 and 2.
        arrWeapons[0].SetActive(true);

        //joysticks etc
        shootingJoystickIntialPosition = shootingJoystick.transform.position;
        myAnimator = GetComponent<Animator>();
        mainCam = sf.GetComponent<Camera>();
        cameraShake = sf.GetComponent<CameraShake>();
        tpu = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonUserControl>();
        tpc = GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>();
        rb = GetComponent<Rigidbody>();

        //sounds and effects play
        myAudio = GetComponent<AudioSource>();
        // Taken before anything moves the camera, so these are the scene's starting values that
        // RoboToCar puts back.
        normalOriginalCamPos = normalCam.localPosition;

        //camera zoom distance
        normalCamDistance = sf.distance;

        //UI references
        crossHair = SingletonForScripts<References>.Instance.aimSprite;
        weaponChangeBtn = SingletonForScripts<References>.Instance.weaponChangeBtn;


        // The half-second delay leaves the follow script's own damping in effect for the first
        // moments before SetCamAtBack sets it to zero.
        switchingWeapon = false;

        //Invoke Set Camra
        Invoke("SetCamAtBack", 0.5f);
    }

    /// <summary>
    /// With damping at zero the follow camera turns with the target at once rather than easing
    /// behind it.
    /// </summary>
    void SetCamAtBack()
    {
        sf.rotationDamping = 0;
    }

    void OnEnable()
    {

    }

    //when level ended, call this
    public void DisableShootingMode()
    {
        // isLevelComplete stops Update from ever starting shooting mode again, so this cannot be
        // undone in this class.
        isLevelComplete = true;
        shootingMode = false;
    }

    /// <summary>
    /// Bumping into objects has the same per-tag effects as a shot, with a fixed 50 damage for
    /// traffic cars.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Exploder")
        {
            // Only the first contact point is used as the centre of the explosion.
            Exploder(collision.contacts[0].point);
        }
        else if (collision.gameObject.tag == "TrafficCar")
        {
            collision.gameObject.GetComponent<TrafficHealthManager>().GetDamage(50);
        }
        else if (collision.gameObject.tag == "Human")
        {
            collision.gameObject.GetComponent<RagdollObjectRefrence>().ActivateRagdoll();
           
        }
    }

    // Deconstructed the attacks for reusability 
    public void StompAttack()
    {
        // The effect is placed at height 0.5 under the player whatever the player's own height,
        // using the prefab's rotation.
        Instantiate(stompEffect, new Vector3(transform.position.x, 0.5f, transform.position.z), stompEffect.transform.rotation);
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.ROCKETEXPLOSION);
        // Every collider within 10 units is checked; an object with several colliders is hit once
        // per collider.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 10.0f);
        foreach (Collider collider in hitColliders)
        {
            if (collider.gameObject.tag == "TrafficCar")
            {
                collider.gameObject.GetComponent<TrafficHealthManager>().GetDamage(5);
            }
            if (collider.gameObject.tag == "Props")
            {
                collider.gameObject.GetComponent<PropsDamageManager>().GetDamage();
            }
            if (collider.gameObject.tag == "Human")
            {
                collider.gameObject.GetComponent<RagdollObjectRefrence>().ActivateRagdoll();
               
            }
            if (collider.gameObject.tag == "Enemy")
            {
                // Damage reaches every component on the object that implements IEnemyGeneralStats,
                // so an enemy with two such scripts takes 5 twice.
                MonoBehaviour[] mbs = collider.gameObject.GetComponents<MonoBehaviour>();
                foreach (MonoBehaviour mb in mbs)
                {
                    if (mb is IEnemyGeneralStats enemy)
                    {
                        enemy.GotHit(5);
                    }
                }
            }
        }

    }

    // Disable a weapon 
    public void HideCurrentWeapon()
    {
        // Hides the weapon for the current value; it must run before UnHideNewWeapon, which
        // advances currentWeapon, or the new weapon would be hidden instead.
        switch (currentWeapon)
        {
            case Weapons.MachineGun:
                arrWeapons[0].SetActive(false);
                break;
            case Weapons.LaserGun:
                arrWeapons[1].SetActive(false);
                break;
            case Weapons.MisileLauncher:
                arrWeapons[2].SetActive(false);
                break;
            default:
                break;
        }
    }

    // Show a weapon
    public void UnHideNewWeapon()
    {
        // Advances to the next weapon in the cycle MachineGun, LaserGun, MisileLauncher, then back
        // to MachineGun, shows it, and sets the switch button icon; nothing in this class calls
        // it.
        switch (currentWeapon)
        {
            case Weapons.MachineGun:
                currentWeapon = Weapons.LaserGun;
                arrWeapons[1].SetActive(true);
                weaponChangeBtn.overrideSprite = weaponSprites[1];
                break;
            case Weapons.LaserGun:
                currentWeapon = Weapons.MisileLauncher;
                arrWeapons[2].SetActive(true);
                weaponChangeBtn.overrideSprite = weaponSprites[2];
                break;
            case Weapons.MisileLauncher:
                currentWeapon = Weapons.MachineGun;
                arrWeapons[0].SetActive(true);
                weaponChangeBtn.overrideSprite = weaponSprites[0];
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears the flag set when the switch button was pressed; nothing in this class calls it, so
    /// switchingWeapon stays true until something else does.
    /// </summary>
    public void SwitchWeaponComplete()
    {
        switchingWeapon = false;
    }

    /// <summary>
    /// Starts a switch only by firing the ChangeWeapon animator trigger and sound; the actual hide,
    /// show and unlock steps are the three public methods above.
    /// </summary>
    public void SwitchWeapon()
    {
        if(UserPrefs.isTutorialFinished == false)
        {
            // Switch shoot tutorial appears here 
            if(SingletonForScripts<References>.Instance._tutorialManager.currentTutorialState == TutorialManager.TutorialState.Switch_Weapon_TUTORIAL)
            {
                SingletonForScripts<References>.Instance._tutorialManager.ManageTutorials(TutorialManager.TutorialState.Shooting_Joystick_TUTORIAL);
            }
        }

        // Zeroing both timers lets the next weapon fire and play its sound on its first allowed
        // step instead of waiting out the old weapon's rate.
        weaponCurrentSoundRate = 0;
        weaponCurrentShootRate = 0;

        // Update sets switchingWeapon before calling this, so the trigger fires once per press.
        myAnimator.SetTrigger("ChangeWeapon");
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.SWITCHWEAPON);

    }

    /// <summary>
    /// Set by TransformToCar and Death; Update and LateUpdate return at once and FixedUpdate only
    /// orbits the camera.
    /// </summary>
    [HideInInspector]
    public bool isBusy = false;

    /// <summary>
    /// Order per frame: decide shootingMode from touches, handle the switch button, read the look
    /// axes, set controls and joystick, rotate, aim, adjust the camera, read movement, handle the
    /// car button, then keep the body upright.
    /// </summary>
    void Update()
    {
        if (isBusy)
        {
            return;
        }

        // While switching or jumping this whole block is skipped, so shootingMode keeps whatever
        // value it had on the previous frame.
        if (!switchingWeapon && !tpc.isJumping)
        {
            // Unity touch positions start at the bottom-left, so this rect starts five sixths
            // across and one sixth below the screen and reaches past the right edge; on a 1200x600
            // screen it spans x 1000 to 1600 and y -100 to 200, the bottom-right corner strip.
            Rect touchArea = new Rect(Screen.width / 2f + Screen.width / 3f, -Screen.height / 6f, Screen.width / 2f, Screen.height / 2f);

            if (Input.touchCount > 0 && !isLevelComplete && !disableShoot)
            {
                //loop the touches
                for (int i = 0; i < Input.touchCount; i++)
                {
                    //if touch is in the shooting joystick area
                    if (touchArea.Contains(Input.GetTouch(i).position))
                    {
                        // Only a touch that starts inside the area turns shooting on; a finger
                        // that slides in later does not.
                        if (Input.GetTouch(i).phase == TouchPhase.Began)
                        {
                            // The finger is kept by its id, as its position in the touch list
                            // changes when an earlier finger lifts.
                            fireTouchIndex = i;
                            fireFingerId = Input.GetTouch(i).fingerId;
                            shootingMode = true;
                            break;
                        }
                    }
                }

                //only when in shooting mode;
                if (shootingMode)
                {
                    // Finds the firing finger's current position in the touch list; if the finger
                    // is no longer listed, the index from the earlier frame is used.
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        if (Input.GetTouch(i).fingerId == fireFingerId)
                        {
                            fireTouchIndex = i;
                        }
                    }
                    //check if input is no more valid than turn off aight
                    if (Input.GetTouch(fireTouchIndex).phase == TouchPhase.Ended || Input.GetTouch(fireTouchIndex).phase == TouchPhase.Canceled)
                    {
                        // Lifting or cancelling the firing finger ends shooting even while other
                        // fingers stay down.
                        shootingMode = false;
                    }
                }
            }
            else
            {
                // No touches, a finished level or disableShoot all force shooting off.
                shootingMode = false;
            }
        }

        // The switch button is ignored while shooting, already switching or jumping.
        if (CrossPlatformInputManager.GetButtonDown("SwitchWeapon") && !shootingMode && !switchingWeapon && !tpc.isJumping)
        {
            switchingWeapon = true;
            SwitchWeapon();
        }

        // These axes drive both look directions: the character and bone in shooting mode, the
        // camera yaw and height otherwise.
        vShooting = ETCInput.GetAxis("ShootingV");
        hShooting = ETCInput.GetAxis("ShootingH");

        // Any swipe on the shooting axes moves the level 1 tutorial from the swipe step to the
        // weapon-switch step.
        if(vShooting != 0 || hShooting != 0)
        {
            //Swipe tutorial will appear here
            if (UserPrefs.isTutorialFinished == false && UserPrefs.currentLevel ==1)
            {
                if (SingletonForScripts<References>.Instance._tutorialManager.currentTutorialState == TutorialManager.TutorialState.Swipe_Tutorial)
                {
                    SingletonForScripts<References>.Instance._tutorialManager.ManageTutorials(TutorialManager.TutorialState.Switch_Weapon_TUTORIAL);
                }
            }
        }
        // In level 0 of the tutorial, the first frame in shooting mode closes the current tutorial
        // prompt.
        if (shootingMode)
        {
            //show the shooting ui
            if(UserPrefs.isTutorialFinished == false && UserPrefs.currentLevel == 0)
            {
                SingletonForScripts<References>.Instance._tutorialManager.ManageTutorials(TutorialManager.TutorialState.NONE);
            }
            // Turning off the third-person control script hands movement to ShootMovement and the
            // joystick values read below.
            tpu.useControlles = false;

           
            Debug.Log(" Unity Android");
            // The firing joystick graphic follows the firing finger so the player aims from where
            // they pressed.
            shootingJoystick.transform.position = Input.GetTouch(fireTouchIndex).position;


            boneAdjust = true;
            rotatePlayer = true;
        }
        else
        {
            //hide the shooting ui
            tpu.useControlles = true;
            shootingJoystick.transform.position = shootingJoystickIntialPosition;

            boneAdjust = false;
            rotatePlayer = false;
        }


        //can rotate player while jumping also
        if (rotatePlayer || tpc.isJumping)
        {
            // Runs while jumping too, so the player can turn in the air even outside shooting
            // mode.
            RotatePlayer();
        }

        // Both run every frame: AimAdjust keeps the pivot and crosshair current, and CameraAdjust
        // depends on the pivot pitch it leaves.
        AimAdjust();
        CameraAdjust();

        if (!tpu.useControlles)
        {
            // Read only while the third-person controls are off, so the last shooting values stay
            // in these fields when shooting ends.
            shootHorizontalMovement = SingletonForScripts<References>.Instance.moveMentJoyStick.position.x;
            shootVerticleMovement = SingletonForScripts<References>.Instance.moveMentJoyStick.position.y;

        }

        // The car change is refused while switching weapons, shooting or jumping.
        if (CrossPlatformInputManager.GetButtonDown("TransToCar") && !isBusy && !switchingWeapon && !shootingMode && !tpc.isJumping)
        {
            TransformToCar();
        }

        // Drops any pitch or roll that physics or RotatePlayer added, keeping the character
        // upright with only its yaw.
        transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// Starts the change into a car: finishes the tutorial step if it was waiting for this, freezes
    /// the player and frees the camera to orbit; RoboToCar finishes the change.
    /// </summary>
    public void TransformToCar()
    {
         if (UserPrefs.isTutorialFinished == false)
        {
            // TRANSFORM tutorial completed here 
            if (SingletonForScripts<References>.Instance._tutorialManager.currentTutorialState == TutorialManager.TutorialState.TRANSFORM)
            {
                SingletonForScripts<References>.Instance._tutorialManager.ManageTutorials(TutorialManager.TutorialState.NONE);
                SingletonForScripts<References>.Instance._tutorialManager.EnableAllButtons(true);
            }
        }

        // isBusy stops Update from running any more player logic, and shootingMode is cleared so
        // FixedUpdate's orbit branch is the only thing left running.
        isBusy = true;
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUILDINGCRASH);
        SingletonForScripts<References>.Instance.HideRoboControlles();
        shootingMode = false;
        StopFireWeapon();
        mainChar.SetActive(false);
        tranformationChar.SetActive(true);
        tranformationChar.GetComponent<Animator>().SetBool("RoboToCar", true);


        // Centres the camera rig sideways and pulls the follow distance out to 9 for the orbit.
        normalCam.localPosition = new Vector3(0, normalCam.localPosition.y, normalCam.localPosition.z);
        sf.useCliping = false;
        sf.distance = 9;
        lerpCamBackOnce = false;
        // Unparenting the camera and letting it follow again undoes any shooting-mode parenting so
        // the orbit starts from a free camera.
        sf.transform.parent = null;
        sf.followTarget = true;

        // Degrees turned per physics step while orbiting, faster here than after Death.
        camRotateAroundSpeed = 2.5f;
        rotateCam = true;
    }

    /// <summary>
    /// Runs after the Animator has posed the skeleton, so the bone rotation written by BoneAdjust
    /// is the one that gets drawn.
    /// </summary>
    void LateUpdate()
    {
        if (isBusy)
        {
            return;
        }

        if (boneAdjust)
        {
            BoneAdjust();
        }
    }

    /// <summary>
    /// Movement and firing run at the physics rate so forces and velocity changes line up with the
    /// Rigidbody.
    /// </summary>
    void FixedUpdate()
    {
        if (isBusy)
        {
            if (rotateCam)
            {
                // Orbits around normalCam's position about the world up axis by
                // camRotateAroundSpeed degrees each step.
                mainCam.transform.RotateAround(normalCam.position, Vector3.up, camRotateAroundSpeed);
            }
            return;
        }

        // Firing waits until initialShootDealy, set by AimAdjust on entering shooting mode to now
        // plus shootAnimationPlayWait; e.g. entering at 10.0 with a wait of 0.5 fires from the
        // first step after 10.5.
        if (shootingMode)
        {
            ShootMovement();

            //shooting sound is played here to avoid extra shooting sound when entering swoting mode
            if (Time.time > initialShootDealy)
            {
                ShootingSound();
                FireWeapon();
            }
        }
        else
        {
            // Called on every non-shooting step, not only when shooting ends, so it must be
            // harmless to repeat.
            StopFireWeapon();

            MoveCharacter();
        }
    }

    /// <summary>
    /// Speed comes from the Animator's Move parameter, so the body moves at the pace of the walk
    /// animation, scaled by normalMoveSpeed.
    /// </summary>
    void MoveCharacter()
    {
        if (tpu.useControlles)
        {
            Vector3 vel = transform.forward * myAnimator.GetFloat("Move") * normalMoveSpeed;
            // Keeping the current vertical velocity lets gravity and jumps act while the
            // horizontal part is replaced.
            vel.y = rb.velocity.y;
            rb.velocity = vel;
        }
    }

    /// <summary>
    /// Moves by force each physics step, so speed builds up while input is held instead of being
    /// set directly.
    /// </summary>
    void ShootMovement()
    {
        //only for shooting mode, so it is not using third person control script
        if (shootHorizontalMovement != 0 || shootVerticleMovement != 0)
        {
            //constant forward animation value while moving in shooting mode
            myAnimator.SetFloat("Forward", 0.5f);

            if (shootHorizontalMovement != 0)
            {
                // Forces are along the character's own right and forward axes, which follow the
                // aim direction while shooting.
                rb.AddForce(transform.right * shootHorizontalMovement * shootMoveSpeed);
            }

            if (shootVerticleMovement != 0)
            {
                rb.AddForce(transform.forward * shootVerticleMovement * shootMoveSpeed);
            }
        }
        else
        {
            myAnimator.SetFloat("Forward", 0);
            // With no input all velocity is cleared, vertical included, so the player stops at
            // once.
            rb.velocity = Vector3.zero;
        }
    }


    //shooting sound
    void ShootingSound()
    {
        // Paces one-shot weapon sounds by weaponCurrentSoundRate; the timer is shared by all
        // weapons and zeroed on each switch.
        switch (currentWeapon)
        {
            case Weapons.MachineGun:
                {  // Bullet Sound  Some part are taken by ETC Joystic Tap fire 
                    WeaponStats ws = arrWeapons[0].GetComponent<WeaponStats>();
                    // The machine gun branch only advances the timer; its sound is the loop
                    // started in FireWeapon.
                    if (Time.time > weaponCurrentSoundRate)
                    {
                        weaponCurrentSoundRate = Time.time + ws.weaponFireRateSound;
                     
                    }
                }
                break;

            case Weapons.LaserGun:
                {
                    WeaponStats ws = arrWeapons[1].GetComponent<WeaponStats>();
                    // Plays the clip at most once per weaponFireRateSound seconds; with a rate of
                    // 0.2 and the call at 3.0, the next play comes on the first step after 3.2.
                    if (Time.time > weaponCurrentSoundRate)
                    {
                        weaponCurrentSoundRate = Time.time + ws.weaponFireRateSound;
                        myAudio.clip = ws.weaponSound;
                        if (UserPrefs.isSound)
                        {
                            myAudio.Play();
                        }
                    }
                }
                break;

            case Weapons.MisileLauncher:
                {
                    WeaponStats ws = arrWeapons[2].GetComponent<WeaponStats>();
                    if (Time.time > weaponCurrentSoundRate)
                    {
                        weaponCurrentSoundRate = Time.time + ws.weaponFireRateSound;
                        myAudio.clip = ws.weaponSound;
                        if (UserPrefs.isSound)
                        {
                            myAudio.Play();
                        }
                    }
                }
                break;

            default:
                break;
        }
    }

    //explodes the objects around the hit point
    public void Exploder(Vector3 hit)
    {
        // The shared exploder object is moved to the hit point and set up before each blast, so
        // these settings apply to this call only until the next caller changes them.
        exploder.transform.position = hit;

        exploder.ExplodeSelf = false;
        exploder.Force = 10;
        exploder.TargetFragments = 20;
        exploder.Radius = 7;
        exploder.UseForceVector = false;

        // Explodes objects within the 7 unit radius around its position, not the exploder itself.
        exploder.ExplodeRadius();
    }

    /// <summary>
    /// Taken from References in Start and also passed to each missile, so missiles blast with the
    /// same object.
    /// </summary>
    Exploder.ExploderObject exploder;

    /// <summary>
    /// Makes the machine gun loop start once per burst; StopFireWeapon sets it back.
    /// </summary>
    bool playRifleSoundOnce = true;

    //shooting function
    void FireWeapon()
    {

        // The first time any weapon fires, enemy spawning begins; it is never started again.
        if (spawnEnemies)
        {
            spawnEnemies = false;
            SingletonForScripts<References>.Instance.InitSpawn();
        }
        // Each branch first aims, then deals damage at most once per weaponFireRate seconds, using
        // the one timer shared by all weapons.
        switch (currentWeapon)
        {
            case Weapons.MachineGun:
                {
                    WeaponStats ws = arrWeapons[0].GetComponent<WeaponStats>();
                    // The bullet particles play on every physics step while firing; the damage
                    // below is limited separately by the fire rate.
                    ws.weaponBullets.GetComponent<ParticleSystem>().Play();

                    if (UserPrefs.isSound)
                    {
                        // Only the first firing step of a burst starts the looped rifle sound.
                        if (playRifleSoundOnce)
                        {
                            playRifleSoundOnce = false;
                            SingeltonBase<SoundManager>.Instance.PlayPoliceRoboLoopedSound(GameManager.SoundState.RIFFLEFIRELOOP);
                        }

                    }

                    // Machine gun shake is renewed every step while firing.
                    cameraShake.SetShake(0.2f, 0.3f);

                    // Raytrace View Angle, Fire the projectile aggorign to that rotation 
                    if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out cameraHit, ws.weaponRange, aimLayerMask))
                    {
                        // The aim point is used only when it lies in front of the character
                        // relative to the muzzle, i.e. the dot product is positive; points behind
                        // would turn the muzzle backward, so the camera's rotation is used
                        // instead.
                        if (Vector3.Dot(transform.forward, cameraHit.point - ws.bulletSpawnPoint.position) > 0)
                        {
                            ws.bulletSpawnPoint.LookAt(cameraHit.point);

                            ws.hitEffect.transform.position = cameraHit.point;
                            ws.hitEffect.Play();
                        }
                        else
                        {
                            // With no aim point in front, the muzzle simply faces where the camera
                            // faces.
                            ws.bulletSpawnPoint.rotation = mainCam.transform.rotation;
                        }
                    }
                    else
                    {
                        ws.bulletSpawnPoint.rotation = mainCam.transform.rotation;
                    }

                    ws.weaponBullets.transform.position = ws.bulletSpawnPoint.position;
                    ws.weaponBullets.transform.rotation = ws.bulletSpawnPoint.rotation;

                    //actual damager
                    if (Time.time > weaponCurrentShootRate)
                    {
                        // With weaponFireRate 0.1 and a shot at 5.0, the next damaging shot waits
                        // for the first step after 5.1.
                        weaponCurrentShootRate = Time.time + ws.weaponFireRate;

                        // Damage uses a second ray with the weapon's own mask, so what it hits can
                        // differ from the aiming ray's point.
                        if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out weaponHit, ws.weaponRange, ws.weaponLayerMask))
                        {
                            if (weaponHit.collider.tag == "TrafficCar")
                            {
                                weaponHit.collider.gameObject.GetComponent<TrafficHealthManager>().GetDamage(ws.weaponDamage);
                            }
                            else if (weaponHit.collider.tag == "Exploder")
                            {
                                Exploder(weaponHit.point);
                            }
                            else if (weaponHit.collider.tag == "Human")
                            {
                                weaponHit.collider.gameObject.GetComponent<RagdollObjectRefrence>().ActivateRagdoll();

                            }
                            else if (weaponHit.collider.tag == "Enemy")
                            {
                                // As in StompAttack, every IEnemyGeneralStats component on the hit
                                // object takes the damage.
                                MonoBehaviour[] mbs = weaponHit.collider.gameObject.GetComponents<MonoBehaviour>();
                                foreach (MonoBehaviour mb in mbs)
                                {
                                    if (mb is IEnemyGeneralStats enemy)
                                    {
                                        enemy.GotHit(ws.weaponDamage);
                                    }
                                }
                            }
                        }
                    }
                }
                break;

            case Weapons.LaserGun:
                {
                    // The laser aims like the machine gun, but its hit effect and beam only appear
                    // on each damaging shot.
                    WeaponStats ws = arrWeapons[1].GetComponent<WeaponStats>();

                    if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out cameraHit, ws.weaponRange, aimLayerMask))
                    {
                        if (Vector3.Dot(transform.forward, cameraHit.point - ws.bulletSpawnPoint.position) > 0)
                        {
                            ws.bulletSpawnPoint.LookAt(cameraHit.point);
                            ws.hitEffect.transform.position = cameraHit.point;
                        }
                        else
                        {
                            ws.bulletSpawnPoint.rotation = mainCam.transform.rotation;
                        }
                    }
                    else
                    {
                        ws.bulletSpawnPoint.rotation = mainCam.transform.rotation;
                    }

                    ws.weaponBullets.transform.position = ws.bulletSpawnPoint.position;
                    ws.weaponBullets.transform.rotation = ws.bulletSpawnPoint.rotation;
                    if (Time.time > weaponCurrentShootRate)
                    {
                        // Laser shots, flashes and shakes all follow weaponFireRate.
                        weaponCurrentShootRate = Time.time + ws.weaponFireRate;


                        ws.hitEffect.Play();

                        if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out weaponHit, ws.weaponRange, ws.weaponLayerMask))
                        {
                            if (weaponHit.collider.tag == "TrafficCar")
                            {
                                weaponHit.collider.gameObject.GetComponent<TrafficHealthManager>().GetDamage(ws.weaponDamage);
                            }
                            else if (weaponHit.collider.tag == "Exploder")
                            {
                                Exploder(weaponHit.point);
                            }
                            else if (weaponHit.collider.tag == "Human")
                            {
                                weaponHit.collider.gameObject.GetComponent<RagdollObjectRefrence>().ActivateRagdoll();

                            }
                            else if (weaponHit.collider.tag == "Enemy")
                            {
                                MonoBehaviour[] mbs = weaponHit.collider.gameObject.GetComponents<MonoBehaviour>();
                                foreach (MonoBehaviour mb in mbs)
                                {
                                    if (mb is IEnemyGeneralStats enemy)
                                    {
                                        enemy.GotHit(ws.weaponDamage);
                                    }
                                }
                            }
                        }
                        // The beam object is shown for each shot and hidden 0.1 seconds later by
                        // StopLaser.
                        ws.weaponBullets.SetActive(true);
                        StartCoroutine(StopLaser(ws));

                        cameraShake.SetShake(0.2f, 0.3f);
                    }
                }
                break;

            case Weapons.MisileLauncher:
                {
                    WeaponStats ws = arrWeapons[2].GetComponent<WeaponStats>();
                    if (Physics.Raycast(mainCam.transform.position, mainCam.transform.forward, out cameraHit, ws.weaponRange, aimLayerMask))
                    {

                        if (Vector3.Dot(transform.forward, cameraHit.point - ws.bulletSpawnPoint.position) > 0)
                        {
                            ws.bulletSpawnPoint.LookAt(cameraHit.point);
                        }
                        else
                        {
                            ws.bulletSpawnPoint.rotation = mainCam.transform.rotation;
                        }
                    }
                    else
                    {
                        ws.bulletSpawnPoint.rotation = mainCam.transform.rotation;
                    }

                    if (Time.time > weaponCurrentShootRate)
                    {
                        // One missile is launched per weaponFireRate period.
                        weaponCurrentShootRate = Time.time + ws.weaponFireRate;

                        // A new missile is created from the weapon's bullet prefab at the muzzle,
                        // facing where it was aimed.
                        GameObject go = Instantiate(ws.weaponBullets, ws.bulletSpawnPoint.position, ws.bulletSpawnPoint.rotation);

                        // The missile is given the weapon's damage, speed and lifetime plus the
                        // shared exploder.
                        go.GetComponent<MissileMover>().LaunchMissile(ws.weaponDamage, 1, ws.weaponBulletSpeed, ws.weaponBulletLifeTime, exploder);

                        cameraShake.SetShake(0.5f, 1f);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Turns the laser beam off shortly after it is shown; if firing continues, a new shot shows it
    /// again.
    /// </summary>
    IEnumerator StopLaser(WeaponStats ws)
    {
        yield return new WaitForSeconds(0.1f);
        ws.weaponBullets.SetActive(false);
    }

    /// <summary>
    /// Sets the same aiming pose for every weapon; called once each time shooting mode is entered.
    /// </summary>
    void SetWeaponAnimation()
    {
        switch (currentWeapon)
        {
            case Weapons.MachineGun:
                {
                    myAnimator.SetBool("bazokaAim", true);

                }
                break;

            case Weapons.LaserGun:
                {
                    myAnimator.SetBool("bazokaAim",true);

                }
                break;

            case Weapons.MisileLauncher:
                {
                    myAnimator.SetBool("bazokaAim", true);

                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Ends the aiming pose; only the machine gun has anything more to stop.
    /// </summary>
    void StopFireWeapon()
    {

        switch (currentWeapon)
        {
            case Weapons.MachineGun:
                {
                    WeaponStats ws = arrWeapons[0].GetComponent<WeaponStats>();
                    // Stops the rifle particles, which were played on every firing step.
                    ws.weaponBullets.GetComponent<ParticleSystem>().Stop();
                    myAnimator.SetBool("bazokaAim", false);

                    // Lets the next burst start the looped sound again.
                    playRifleSoundOnce = true;

                    if (UserPrefs.isSound)
                    {
                        // Runs on every non-shooting physics step while the machine gun is held
                        // and sound is on.
                        SingeltonBase<SoundManager>.Instance.StopPoliceRoboLoopedSound();
                    }
                }
                break;

            case Weapons.LaserGun:
                {
                    myAnimator.SetBool("bazokaAim", false);

                }
                break;

            case Weapons.MisileLauncher:
                {
                    myAnimator.SetBool("bazokaAim", false);
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Turns the vertical swipe into pitch shared between the camera pivot and a spine bone, so the
    /// upper body leans with the aim.
    /// </summary>
    void BoneAdjust()
    {
        // Read back from the pivot each frame so the stored pitch follows what AimAdjust or
        // earlier frames left there.
        zRotationValue = shootingCamPivot.localEulerAngles.x;
        // An upward swipe reduces the angle; scaled by vRotationSpeed.
        zRotationValue = zRotationValue - (vShooting * vRotationSpeed);
        // ClampAngle turns 0 to 360 into a signed value first; e.g. 350 becomes -10, and vShooting
        // 0.5 with speed 2 gives -11, within the limits.
        zRotationValue = Mathf.Clamp(ClampAngle(zRotationValue), -24.702f, 24.702f);

        // The bone rest angle adds 15 degrees; for -11 the bone gets a z of -4.
        float newZRotationValue = zRotationValue + 15f;

        // The bone's z is set negative, opposite to the pivot's x, keeping its other two angles.
        rotationalBone.localEulerAngles = new Vector3(rotationalBone.localEulerAngles.x, rotationalBone.localEulerAngles.y, -newZRotationValue);

        // Writes the clamped pitch back with no yaw or roll, so the next frame starts from it.
        shootingCamPivot.localEulerAngles = new Vector3(zRotationValue, 0, 0);
    }

    /// <summary>
    /// Turns the character by the horizontal swipe; a swipe of 1 with speed 1 turns it one degree.
    /// </summary>
    void RotatePlayer()
    {
        // Subtracting means a positive axis value turns the character left.
        float hRotationValue = transform.localEulerAngles.y - (hShooting * hRotationSpeed);
        transform.localEulerAngles = new Vector3(transform.rotation.x, hRotationValue, transform.rotation.z);
    }

    /// <summary>
    /// Both images come from References in Start; the crosshair's sprite is set by AimAdjust each
    /// frame.
    /// </summary>
    Image crossHair;
    Image weaponChangeBtn;

    /// <summary>
    /// Casts from the camera to find what is aimed at: sets the crosshair colour, lines up the
    /// pivot while not shooting, and on entering shooting turns the character to face the camera.
    /// </summary>
    void AimAdjust()
    {
        // The ray starts 2 units in front of the camera, which keeps it from hitting things right
        // next to the camera, and reaches 100000 units.
        if (Physics.Raycast(mainCam.transform.position + mainCam.transform.forward * 2, mainCam.transform.forward, out cameraHit, 100000, aimLayerMask))
        {
            // Outside shooting the pivot follows the camera's target but keeps only its pitch;
            // inside shooting BoneAdjust drives it instead.
            if (!shootingMode)
            {
                shootingCamPivot.LookAt(cameraHit.point);
                shootingCamPivot.localEulerAngles = new Vector3(shootingCamPivot.localEulerAngles.x, 0, 0);
            }

            // Red for enemies and cars, green for people and explodable objects, default sprite
            // for anything else.
            if (cameraHit.transform.tag == "Enemy" || cameraHit.transform.tag == "TrafficCar")
            {
                crossHair.overrideSprite = aimSpriteRed;
            }
            else if (cameraHit.transform.tag == "Human" || cameraHit.transform.tag == "Exploder")
            {
                crossHair.overrideSprite = aimSpriteGreen;
            }
            else
            {
                crossHair.overrideSprite = null;
            }
        }
        else
        {
            crossHair.overrideSprite = null;
            if (!shootingMode)
            {
                // With nothing hit, the pivot takes the camera's facing, again keeping only pitch.
                shootingCamPivot.forward = mainCam.transform.forward;
                shootingCamPivot.localEulerAngles = new Vector3(shootingCamPivot.localEulerAngles.x, 0, 0);
            }
        }

        if (shootingMode)
        {
            // Runs on the first frame of shooting mode only, and resets when shooting ends.
            if (aimAdjustOnce)
            {
                aimAdjustOnce = false;
                //character safe have only x and z direction at this movement
                Vector3 v = mainCam.transform.forward;
                // Removing the vertical part turns the character on the ground plane only.
                v.y = 0;
                transform.forward = v;
                // Starts the entry delay FixedUpdate waits for before firing.
                initialShootDealy = Time.time + shootAnimationPlayWait;
            }
        }
        else
        {
            // Re-arms the one-time facing for the next time shooting starts.
            aimAdjustOnce = true;
        }
    }

    /// <summary>
    /// True while the camera should ease its FOV back to 60 after shooting; ResetRotationDamping,
    /// TransformToCar and Death clear it.
    /// </summary>
    bool lerpCamBackOnce = false;
    /// <summary>
    /// Position of the firing finger in the touch list; refreshed each frame by matching
    /// fireFingerId.
    /// </summary>
    int fireTouchIndex = 0;
    int fireFingerId;

    /// <summary>
    /// Running inputs to camSmoothingCurve for zooming in and out; each resets when the other
    /// direction starts.
    /// </summary>
    float _timeMoveIn = 0f;
    float _timeMoveOut = 0f;
    Vector3 camPositionBeforeAim;

    /// <summary>
    /// True until the first shooting frame; marks the one-time camera setup.
    /// </summary>
    bool getCamLocalPosOnce = true;

    /// <summary>
    /// Two modes: while shooting, the camera hangs from the shooting rig and zooms to FOV 40;
    /// otherwise it eases back to 60, returns to free follow and lets swipes orbit and raise it.
    /// </summary>
    void CameraAdjust()
    {
        if (shootingMode)
        {
            //we are following the camera rotation 
            sf.followTarget = false;
            //parent is set for the rotation, the look AT is adjusted via pivots transform in Aim Adjust


            if (getCamLocalPosOnce)
            {
                // Runs once per entry into shooting mode and is re-armed on every non-shooting
                // frame.
                getCamLocalPosOnce = false;
                // Parenting to shootingCam makes the camera turn with the aim rig rather than
                // follow the character.
                sf.transform.parent = shootingCam;


                SetWeaponAnimation();

                // Cancels a pending return to free follow in case shooting restarts within 0.1
                // seconds of ending.
                CancelInvoke("ResetRotationDamping");

                // Centres the camera sideways under its new parent and turns off the follow
                // script's clipping while attached.
                sf.transform.localPosition = new Vector3(0, sf.transform.localPosition.y, sf.transform.localPosition.z);
                sf.useCliping = false;
            }

            // Curve input grows by cameraMoveInSmoothing per second; with a value of 2 it reaches
            // 1 after half a second.
            _timeMoveIn += Time.deltaTime * cameraMoveInSmoothing;
            // Each frame moves part of the way from the current FOV to 40, by the curve's value,
            // so the zoom eases in.
            mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, 40f, camSmoothingCurve.Evaluate(_timeMoveIn));

            // Resets the camera's local rotation only while no shake is running, so the shake is
            // not cancelled.
            if (cameraShake.shakeDuration == 0)
            {
                sf.transform.localEulerAngles = Vector3.zero;
            }

            // Arms the zoom-out and the one-time reset for when shooting ends.
            lerpCamBackOnce = true;
            resetDampingOnce = true;

            // Maps the pivot pitch from -24.702 to 24.702 onto a height from -2.3 to 2.3; a pitch
            // of 0 gives 0, and 24.702 gives 2.3.
            camHeight = -2.3f + ((ClampAngle(shootingCamPivot.localEulerAngles.x) - -24.702f) * (4.6f / 49.404f));

            _timeMoveOut = 0;
        }
        else
        {
            if (lerpCamBackOnce)
            {
                // Same easing as the zoom-in, toward 60.
                _timeMoveOut += Time.deltaTime * cameraMoveInSmoothing;
                mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, 60f, camSmoothingCurve.Evaluate(_timeMoveOut));
            }

            // On the first frame after shooting, clears the shake and local rotation and schedules
            // ResetRotationDamping, which detaches the camera 0.1 seconds later.
            if (resetDampingOnce)
            {
                resetDampingOnce = false;
                cameraShake.shakeDuration = 0;
                sf.transform.localEulerAngles = Vector3.zero;
                Invoke("ResetRotationDamping", 0.1f);
            }

            // Kept at zero on every non-shooting frame, so shakes only last while shooting.
            cameraShake.shakeDuration = 0;
            getCamLocalPosOnce = true;

            // Outside shooting the horizontal swipe turns the camera instead of the character.
            float hRotationValue = sf.transform.localEulerAngles.y - (hShooting * hRotationSpeed);
            sf.transform.localEulerAngles = new Vector3(sf.transform.localEulerAngles.x, hRotationValue, sf.transform.localEulerAngles.z);

            // The vertical swipe raises or lowers the camera between -2.3 and 2.3 instead of
            // pitching the bone.
            camHeight -= vShooting * vRotationCameraSpeed;
            camHeight = Mathf.Clamp(camHeight, -2.3f, 2.3f);

            // The follow script gets the height each frame, starting from the height the pitch
            // gave while shooting.
            sf.height = camHeight;
            _timeMoveIn = 0;

        }
    }

    /// <summary>
    /// Makes the end-of-shooting reset run once; set on every shooting frame.
    /// </summary>
    bool resetDampingOnce = true;

    /// <summary>
    /// Runs 0.1 seconds after shooting ends, unless shooting restarts first: ends the zoom-out,
    /// detaches the camera and returns it to following with clipping.
    /// </summary>
    void ResetRotationDamping()
    {
        lerpCamBackOnce = false;
        sf.transform.parent = null;
        sf.followTarget = true;
        sf.useCliping = true;
    }

    /// <summary>
    /// Degrees per physics step of the busy-state orbit; TransformToCar sets 2.5 and Death sets 1.
    /// </summary>
    float camRotateAroundSpeed = 2.5f;
    /// <summary>
    /// Cleared on the first shot so enemy spawning is only started once.
    /// </summary>
    bool spawnEnemies = true;

    //Everything that has to happen when the player dies
    public void Death()
    {
        // Freezes player logic, plays death, hides controls and stops firing before the camera is
        // freed to orbit slowly.
        isBusy = true;
        myAnimator.SetTrigger("Dead");

        SingletonForScripts<References>.Instance.HideRoboControlles();

        shootingMode = false;
        StopFireWeapon();

       
        // Same camera release as TransformToCar: centred rig, distance 9, no clipping, detached,
        // following.
        normalCam.localPosition = new Vector3(0, normalCam.localPosition.y, normalCam.localPosition.z);
        sf.useCliping = false;
        sf.distance = 9;
        lerpCamBackOnce = false;
        sf.transform.parent = null;
        sf.followTarget = true;

        camRotateAroundSpeed = 1f;
        rotateCam = true;
    }

    //Handling the rotation of the camera 
    float ClampAngle(float angle)
    {
        // Turns angles above 180 into their negative equivalents, so 350 becomes -10; values of
        // 180 and below, including negatives, are unchanged.
        if (angle > 180)
            return angle - 360;
        else return angle;
    }

    //Called when the robot has finished transforming into the car
    public void RoboToCar()
    {
        // Places the car at the player with a 0.5 lift above it, facing the same way, and gives it
        // control.
        Transform carObject = SingletonForScripts<References>.Instance.roboCar.transform;

        carObject.position = transform.position + new Vector3(0, 0.5f, 0);
        carObject.rotation = transform.rotation;
        carObject.gameObject.SetActive(true);
        carObject.GetComponent<RCC_CarControllerV3>().canControl = true;

        Transform carCam = SingletonForScripts<References>.Instance.roboCarCam.transform;

        // The car camera starts at the player camera's pose so the switch has no jump.
        carCam.position = mainCam.transform.position;
        carCam.rotation = mainCam.transform.rotation;
        // The player camera is turned off as the car camera turns on, and the car controls replace
        // the robot controls.
        mainCam.gameObject.SetActive(false);
        carCam.gameObject.SetActive(true);
        SingletonForScripts<References>.Instance.ShowCarControlles();

        mainChar.SetActive(true);
        tranformationChar.SetActive(false);

        // Clears the busy state and puts back the camera defaults from Start and the pitch values,
        // ready for the next time this object is active.
        isBusy = false;

        //back to orignal default values
        camHeight = 1.8f;
        // Restores the camera offset and follow distance that TransformToCar changed.
        normalCam.localPosition = normalOriginalCamPos;
        sf.distance = normalCamDistance;
        sf.useCliping = true;
        zRotationValue = 0;
        shootingCamPivot.localEulerAngles = Vector3.zero;

        rotateCam = false;
        tranformationChar.transform.localScale = Vector3.one;
        tranformationChar.GetComponent<Animator>().SetBool("RoboToCar", false);

        // The transformed flag is set, and the engine loop only starts if the level has not ended.
        SingletonForScripts<References>.Instance.isTransformed = true;
        if (!SingletonForScripts<References>.Instance.isLevelEnded)
        {
            SingeltonBase<SoundManager>.Instance.CarEngineLoop();
        }

        // Last step: this object is deactivated, so none of its Update loops run while the car is
        // in use.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Restarts the foot clip on each call so quick steps cut the previous one short instead of
    /// overlapping.
    /// </summary>
    public void PlayFootSound()
    {
        if (UserPrefs.isSound)
        {
            footSound.Stop();
            footSound.Play();
        }
    }
}
