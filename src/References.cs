/*
 * Acts as a scene-wide hub that holds the player, HUD, camera and controller references, and
 * applies the shared reactions to hits: props, pedestrians and vehicles get rigidbodies, impulses,
 * effects, sounds, score and timed destruction. Awake gathers the colliders of objects tagged
 * "Road", fills health and picks enemy counts from UserPrefs.currentLevel. Start then resolves the
 * remaining references, requests an ad and thins the scene on devices with little memory.
 * RoboHealthManager drives the health bar and the death sequence. Destroyed NPCs and police cars
 * are respawned near the player after NpcInstantiationDelay. Several steps run through Invoke or
 * StartCoroutine with method names as strings, so those names must match the methods exactly.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.Utility;
using Exploder;

using EasyMobile;

/// <summary>
/// Other scripts reach it through SingletonForScripts&lt;References&gt;.Instance, and its own
/// coroutines also read the player and points manager through that instance.
/// </summary>
public class References : SingletonForScripts<References>
{
    //REFRENCES
    public ExploderObject exploder;
    /// <summary>
    /// player is never assigned in this class, yet collisions, spawning and respawn positions read
    /// it, so it must be set before any of them run.
    /// </summary>
    [ReadOnly]
    public Transform player;
    [ReadOnly]
    public Animator RoboAnimator;
    [ReadOnly]
    public Animator DragonAnimator;
    [ReadOnly]
    public NPCDetectionManager _npcDetectionManager;
    [ReadOnly]
    public PlayerController _playerController;
    [ReadOnly]
    public RoboAttackController _RoboAttackController;
    [ReadOnly]
    public DinoAttackController _DinoAttackController;
    [ReadOnly]
    public PlayerAttackController _playerAttackController;
    [ReadOnly]
    public HealthController _playerHealthController;
    [ReadOnly]
    public EventHandlerHUD _eventHandlerHUD;
    [ReadOnly]
    public SmoothFollowNew smooth_follow;
    [ReadOnly]
    public PointsManager _pointsmanager;
    [ReadOnly]
    public TutorialManager _tutorialManager;

    [ReadOnly]
    public bool isLevelEnded;


    /// <summary>
    /// Filled in Awake with one slot per "Road"-tagged object, in the order FindGameObjectsWithTag
    /// returns them; a slot is null when that object has no Collider.
    /// </summary>
    [HideInInspector]
    public Collider[] all_ground_colliders;
    [ReadOnly]
    public PlayerControllerModified _playerControllerModified;



    //TYPE OF EFFECTS
    public GameObject[] hit_effects;
    public LayerMask humanAILayerMask;
    public GameObject lightningEffect;
    public GameObject sparks;

    private GameObject[] all_ground_tag_gameobjects;


    //MOVEMENT JOYSTICK
    [Header("Joysticks")]
    public EasyMobileJoystick moveMentJoyStick;

    //SHOOTING SYSTEM
    public GameObject shootingJoystick;

    /// <summary>
    /// Only read in Start, where its ManualCameraClipping distance is lowered on low-memory
    /// devices.
    /// </summary>
    public SmoothFollow sf;
    /// <summary>
    /// Holds the most recently grabbed NPC for initMaleParts; a second grab within two seconds
    /// replaces it, so both pending calls use the later NPC.
    /// </summary>
    private GameObject tempEnemy;


    [Header("HUD")]
    public GameObject topLeftHud;
    public GameObject playerHealthBar;
    public GameObject playerXpPoints;
    public Text txtCurrentXp;
    public Text txtTargetXp;
    public GameObject hud;
    public GameObject touchPad;

    [Header("ROBO CAR")]
    public float playerTotalHealth = 100;
    public GameObject roboCar;
    public GameObject roboCarCam;
    public CanvasGroup roboControlles;
    public CanvasGroup carControlles;
    public GameObject btnCarToRobotTransform;
    /// <summary>
    /// Chooses which death routine RoboHealthManager calls: the car's BackToRobo when true, the
    /// robot controller when false.
    /// </summary>
    public bool isTransformed;

    [Header("ENEMIES")]
    //ENEMIES
    public EnemySpawner es;
    //delay to re-instantiate npcs
    public float NpcInstantiationDelay = 10;


    [Header("GAME STATUS")]
    public bool isPlayerDead;
    public bool isGamePaused;

    /// <summary>
    /// Set to playerTotalHealth in Awake and kept between 0 and playerTotalHealth by
    /// RoboHealthManager.
    /// </summary>
    private float playerCurrentHealth;
    /// <summary>
    /// Loop bounds for SpawnEnemies; these defaults are replaced in Awake for any level of 0 or
    /// more.
    /// </summary>
    private float numberOfGangsters = 2;
    private float numberOfRobots = 2;




    [Header("Performance")]
    public GameObject populationHumans;
    public GameObject populationTraffic;

    [Header("AIM Sprite")]
    public Image aimSprite;

    public Image weaponChangeBtn;

    /// <summary>
    /// Next free slot for GetAllColliderOfTagGround; it starts at 0 because Awake is that method's
    /// only caller.
    /// </summary>
    private int counter;

    /// <summary>
    /// Runs before any Start, so health and enemy counts are ready before other scripts can deal
    /// damage or call InitSpawn.
    /// </summary>
    void Awake()
    {

        GetAllColliderOfTagGround();
        playerCurrentHealth = playerTotalHealth;

        SetNumberOfEnemiesBasedOnLevel();

    }

    /// <summary>
    /// While the tutorial is unfinished, levels 1 and 2 keep the movement joystick hidden,
    /// resetting it first so no held direction survives. Every other case shows it. The robot
    /// canvas group then becomes visible and accepts touches.
    /// </summary>
    public void ShowRoboControlles()
    {

        if (UserPrefs.isTutorialFinished == false)
        {
            if (UserPrefs.currentLevel == 1 || UserPrefs.currentLevel == 2)
            {
                moveMentJoyStick.ResetJoyStick();
                moveMentJoyStick.gameObject.SetActive(false);
            }
            else
            {
                moveMentJoyStick.gameObject.SetActive(true);
            }

        }
        else
        {
            moveMentJoyStick.gameObject.SetActive(true);
        }

        roboControlles.alpha = 1;
        roboControlles.interactable = true;
        roboControlles.blocksRaycasts = true;
    }
    /// <summary>
    /// The joystick is reset before being disabled so a finger held down at that moment leaves no
    /// lingering input.
    /// </summary>
    public void HideRoboControlles()
    {
        moveMentJoyStick.ResetJoyStick();
        moveMentJoyStick.gameObject.SetActive(false);
        roboControlles.alpha = 0;
        roboControlles.interactable = false;
        roboControlles.blocksRaycasts = false;
    }


    /// <summary>
    /// Shows the car controls. On level 2 with the tutorial unfinished it also hides the
    /// car-to-robot button and saves the tutorial as finished, so later calls leave the button
    /// alone and ShowRoboControlles shows the joystick again.
    /// </summary>
    public void ShowCarControlles()
    {
        carControlles.alpha = 1;
        carControlles.interactable = true;
        carControlles.blocksRaycasts = true;

        //disable transform button 
        if (UserPrefs.isTutorialFinished == false && UserPrefs.currentLevel == 2)
        {
            btnCarToRobotTransform.SetActive(false);
            UserPrefs.isTutorialFinished = true;
            UserPrefs.Save();
        }
    }
    public void HideCarControlles()
    {
        carControlles.alpha = 0;
        carControlles.interactable = false;
        carControlles.blocksRaycasts = false;
    }


    /// <summary>
    /// Runs after every Awake, so the camera, HUD and tutorial objects it looks up already exist.
    /// smooth_follow and _eventHandlerHUD stay null when no main camera or "Hud"-tagged object is
    /// found.
    /// </summary>
    void Start()
    {
        if (Camera.main)
        {
            smooth_follow = Camera.main.GetComponent<SmoothFollowNew>();
        }
        _pointsmanager = GetComponent<PointsManager>();
        _tutorialManager = FindObjectOfType<TutorialManager>();

        if (GameObject.FindWithTag("Hud"))
        {
            _eventHandlerHUD = GameObject.FindWithTag("Hud").GetComponent<EventHandlerHUD>();
        }

        //AD INIT
        AdsManager.Instance.RequestForAd();



        //checking device specs
        if (SystemInfo.systemMemorySize < 1600)
        {

            // systemMemorySize is in megabytes. Below 1600 the traffic and human populations are
            // switched off and both cameras clip at 150.
            populationTraffic.SetActive(false);

            //optimize
            sf.GetComponent<ManualCameraClipping>().defaultClipDistance = 150;
            // Relies on the robo car camera's first child's first child holding
            // ManualCameraClipping.
            roboCarCam.transform.GetChild(0).GetChild(0).GetComponent<ManualCameraClipping>().defaultClipDistance = 150;
            populationHumans.SetActive(false);

        }

    }



    /// <summary>
    /// Sizes the array to the tag count, then writes each object's Collider at counter; three
    /// tagged objects fill slots 0, 1 and 2.
    /// </summary>
    void GetAllColliderOfTagGround()
    {
        all_ground_tag_gameobjects = GameObject.FindGameObjectsWithTag("Road");
        all_ground_colliders = new Collider[all_ground_tag_gameobjects.Length];
        foreach (GameObject go in all_ground_tag_gameobjects)
        {
            all_ground_colliders[counter] = go.GetComponent<Collider>();
            counter++;
        }
    }

    /// <summary>
    /// StartCoroutine runs ForceDelay up to its first yield before returning, so the body, impulse,
    /// effect and sound happen before the tag is cleared. Untagging keeps tag-based checks from
    /// handling the same prop again.
    /// </summary>
    public void ApplyCollisionEffectProps(Collider collide, string propName, int soundID, float force,
        Transform Objecttransform, string effectPath, bool addScore)
    {
        StartCoroutine(ForceDelay(collide, propName, soundID, force, Objecttransform, effectPath, addScore));
        collide.gameObject.tag = "Untagged";
    }

    /// <summary>
    /// AttachRigidbody sets mass 1 only on a newly added body, and an existing body keeps its mass.
    /// The impulse is Objecttransform.forward times force, so force 10 on a new body gives a
    /// velocity change of 10.
    /// </summary>
    IEnumerator ForceDelay(Collider collide, string propName, int soundID, float force,
        Transform Objecttransform, string effectPath, bool addScore)
    {
        AttachRigidbody(collide, 1);
        collide.gameObject.GetComponent<Rigidbody>().AddForce(Objecttransform.forward * force, ForceMode.Impulse);
        GameObject effect = Instantiate(Resources.Load(effectPath), Objecttransform.position, Quaternion.identity) as GameObject;
        Destroy(effect, 2);
        SingeltonBase<SoundManager>.Instance.playOtherSound(soundID);
        yield return new WaitForSeconds(0.1f);

        // Scoring waits 0.1 s and needs the PointsManager found on this object in Start.
        if (addScore)
        {
            if (_pointsmanager)
            {
                _pointsmanager.updateScore(propName);
            }

        }

        // The prop disappears about 5.1 s after the hit: the 0.1 s wait plus 5 s.
        Destroy(collide.gameObject, 5);


    }

    /// <summary>
    /// Variant with an explicit direction and an int force. Every step runs in the same frame, and
    /// a newly added body gets mass 0.5. The prop is only untagged here, not destroyed.
    /// </summary>
    public void ApplyCollisionEffectProps(Collider collide, string propName, int soundID, int force,
      Transform Objecttransform, string effectPath, Vector3 direction, bool addScore)
    {
        GameObject effect = Instantiate(Resources.Load(effectPath), Objecttransform.position, Quaternion.identity) as GameObject;
        Destroy(effect, 2);
        SingeltonBase<SoundManager>.Instance.playOtherSound(soundID);
        AttachRigidbody(collide, 0.5f);
        collide.gameObject.GetComponent<Rigidbody>().AddForce(direction * force, ForceMode.Impulse);
        if (addScore)
        {
            _pointsmanager.updateScore(propName);
        }
        collide.gameObject.tag = "Untagged";
    }

    /// <summary>
    /// Marks the player busy until ForceDelayEnemy clears it, and stops the NavMeshAgent so it no
    /// longer steers the body.
    /// </summary>
    public void ApplyCollisionEffectEnemy(Collider collide, Vector3 direction, bool addScore)
    {

        player.gameObject.GetComponent<PlayerController>().isBusy = true;
        if (collide.gameObject.GetComponent<NavMeshAgent>())
        {
            collide.gameObject.GetComponent<NavMeshAgent>().enabled = false;
        }
        StartCoroutine(ForceDelayEnemy(collide, direction, addScore));
        collide.gameObject.tag = "Untagged";


    }

    /// <summary>
    /// Even a zero-second wait yields, so the busy flag clears no earlier than the next frame.
    /// </summary>
    IEnumerator ForceDelayEnemy(Collider collide, Vector3 direction, bool addScore)
    {
        yield return new WaitForSeconds(0.0f);
        player.gameObject.GetComponent<PlayerController>().isBusy = false;
        if (addScore)
        {
            SingletonForScripts<References>.Instance._pointsmanager.updateScore("human");
        }

        // The death sound is picked by whether the object's name contains "Female"; every other
        // name uses the male sound.
        if (collide.gameObject.name.Contains("Female"))
        {
            SingeltonBase<SoundManager>.Instance.DeathSounds("female");
        }
        else
        {
            SingeltonBase<SoundManager>.Instance.DeathSounds("male");
        }

        // A RagdollObjectRefrence takes over fully. Otherwise the body turns non-kinematic and
        // gets an impulse of 15 along direction and a torque of 15 about the player's right axis.
        // The first child particle system is hidden and the Animator's "Die" flag is set, which
        // needs an Animator on the object.
        if (collide.gameObject.GetComponent<RagdollObjectRefrence>())
        {
            collide.gameObject.GetComponent<RagdollObjectRefrence>().ActivateRagdoll(direction);
        }
        else
        {


            if (collide.gameObject.GetComponent<NavMeshAgent>())
            {
                collide.gameObject.GetComponent<NavMeshAgent>().enabled = false;
            }

            if (collide.gameObject.GetComponent<Rigidbody>())
            {
                collide.gameObject.GetComponent<Rigidbody>().isKinematic = false;
                collide.gameObject.GetComponent<Rigidbody>().AddForce(direction * 15, ForceMode.Impulse);
                collide.gameObject.GetComponent<Rigidbody>().AddTorque(SingletonForScripts<References>.Instance.player.right * 15, ForceMode.Impulse);

            }

            if (collide.gameObject.GetComponentInChildren<ParticleSystem>())
            {
                collide.gameObject.GetComponentInChildren<ParticleSystem>().gameObject.SetActive(false);
            }

            collide.gameObject.GetComponent<Animator>().SetBool("Die", true);

        }


    }

    /// <summary>
    /// Plays sound 5, adds a rigidbody if missing, refits the collider, then applies an upward
    /// impulse of 5, a torque of 15 and a push of 5 along direction. TrafficAI and the NavMeshAgent
    /// are turned off so physics alone moves the car, and DestroyCar then runs the wreck sequence.
    /// </summary>
    public void ApplyCollisionEffectVehicle(Collider collide, Vector3 direction, bool addScore)
    {
        SingeltonBase<SoundManager>.Instance.playOtherSound(5);

        if (!collide.gameObject.GetComponent<Rigidbody>())
        {
            collide.gameObject.AddComponent<Rigidbody>();
        }
        ResetColliderValues(collide);
        collide.GetComponent<Rigidbody>().isKinematic = false;
        collide.GetComponent<Rigidbody>().AddForce(collide.transform.up * 5, ForceMode.Impulse);
        collide.GetComponent<Rigidbody>().AddTorque(collide.transform.right * 15, ForceMode.Impulse);
        collide.GetComponent<Rigidbody>().AddForce(direction * 5, ForceMode.Impulse);

        if (collide.GetComponent<TrafficAI>())
        {
            collide.GetComponent<TrafficAI>().active = false;
        }
        if (collide.GetComponent<NavMeshAgent>())
        {
            collide.GetComponent<NavMeshAgent>().enabled = false;
        }
        StartCoroutine(DestroyCar(collide));




        if (collide.name.Contains("PoliceCarWithEnemy"))
        {
            // A police car's replacement is scheduled by method name after NpcInstantiationDelay
            // seconds, 10 by default.
            Invoke("ReInstantiatePoliceCar", NpcInstantiationDelay);
        }

    }


    void ReInstantiatePoliceCar()
    {
        Debug.Log("ReInstantiatePoliceCar");
        // Spawns at a point from RandomNavSphere around the player, with the same 75 and -1
        // arguments as every other respawn here.
        Instantiate(Resources.Load("PoliceCarWithEnemy"), SingletonForScripts<LevelConfigurationManager>.Instance.RandomNavSphere(SingletonForScripts<References>.Instance.player.position, 75, -1), Quaternion.identity);
    }

    /// <summary>
    /// Each check is a separate if, so a name containing several keys starts several respawns, and
    /// a name matching none spawns nothing. A clone named "EnemyRobot(Clone)" matches only the last
    /// key.
    /// </summary>
    public void ReInstantiateNpc(string name)
    {

        Debug.Log("ReInstantiateNpc called");
        if (name.Contains("ThunderMan-SuperVillian"))
        {
            StartCoroutine("InstantiateSuperVillian");
        }
        if (name.Contains("CarRobo"))
        {
            StartCoroutine("InstantiateCarRobo");
        }
        if (name.Contains("Robot-4"))
        {
            StartCoroutine("InstantiateRobot");
        }
        if (name.Contains("EnemyRobot"))
        {
            StartCoroutine("InstantiateEnemyRobot");
        }




    }

    /// <summary>
    /// Each respawn coroutine waits NpcInstantiationDelay, then loads the Resources prefab named by
    /// the key that matched.
    /// </summary>
    IEnumerator InstantiateSuperVillian()
    {
        yield return new WaitForSeconds(NpcInstantiationDelay);
        Debug.Log("InstantiateSuperVillian called");
        Instantiate(Resources.Load("ThunderMan-SuperVillian"), SingletonForScripts<LevelConfigurationManager>.Instance.RandomNavSphere(SingletonForScripts<References>.Instance.player.position, 75, -1), Quaternion.identity);

    }
    IEnumerator InstantiateCarRobo()
    {
        yield return new WaitForSeconds(NpcInstantiationDelay);
        Debug.Log("InstantiateCarRobo called");
        Instantiate(Resources.Load("CarRobo"), SingletonForScripts<LevelConfigurationManager>.Instance.RandomNavSphere(SingletonForScripts<References>.Instance.player.position, 75, -1), Quaternion.identity);

    }
    IEnumerator InstantiateRobot()
    {
        yield return new WaitForSeconds(NpcInstantiationDelay);
        Debug.Log("InstantiateRobot called");
        Instantiate(Resources.Load("Robot-4"), SingletonForScripts<LevelConfigurationManager>.Instance.RandomNavSphere(SingletonForScripts<References>.Instance.player.position, 75, -1), Quaternion.identity);

    }
    IEnumerator InstantiateEnemyRobot()
    {
        yield return new WaitForSeconds(NpcInstantiationDelay);
        Debug.Log("InstantiateEnemyRobot called");
        Instantiate(Resources.Load("EnemyRobot"), SingletonForScripts<LevelConfigurationManager>.Instance.RandomNavSphere(SingletonForScripts<References>.Instance.player.position, 75, -1), Quaternion.identity);

    }

    /// <summary>
    /// Scores and plays a death sound, stops the agent, and parents the NPC to the grab point at
    /// zero local offset with the "Grab" animation. The effect fires at 2 s and the NPC is
    /// destroyed at 2.5 s, so tempEnemy still exists when initMaleParts reads it.
    /// </summary>
    public void ApplyGrabEffect(Collider collide, GameObject parent, bool addScore)
    {
        if (addScore)
        {
            SingletonForScripts<References>.Instance._pointsmanager.updateScore("human");
        }

        if (collide.gameObject.name.Contains("Female"))
        {
            SingeltonBase<SoundManager>.Instance.DeathSounds("female");
        }
        else
        {
            SingeltonBase<SoundManager>.Instance.DeathSounds("male");
        }
        if (collide.gameObject.GetComponent<NavMeshAgent>())
        {

            collide.gameObject.GetComponent<NavMeshAgent>().enabled = false;
        }


        collide.gameObject.transform.SetParent(parent.transform);
        collide.gameObject.transform.localPosition = Vector3.zero;
        collide.gameObject.GetComponent<Animator>().SetBool("Grab", true);
        tempEnemy = collide.gameObject;
        Invoke("initMaleParts", 2);
        Destroy(collide.gameObject, 2.5f);


    }

    /// <summary>
    /// Spawns the effect at the grabbed NPC's position and removes it after 2 s.
    /// </summary>
    void initMaleParts()
    {
        GameObject mpart = Instantiate(Resources.Load("Effects/MaleParts"), tempEnemy.transform.position, Quaternion.identity) as GameObject;
        Destroy(mpart, 2f);
    }
    /// <summary>
    /// A newly added BoxCollider sizes itself to the object's mesh bounds, and that size and center
    /// are copied onto the original only when it is exactly a BoxCollider. The temporary box is
    /// then destroyed, and other collider types stay unchanged.
    /// </summary>
    void ResetColliderValues(Collider collide)
    {
        BoxCollider fittedBox = collide.gameObject.AddComponent<BoxCollider>();
        Vector3 newSize = fittedBox.size;
        Vector3 newCenter = fittedBox.center;
        if (collide.GetType() == typeof(BoxCollider))
        {
            BoxCollider bCol = (BoxCollider)collide;
            bCol.center = newCenter;
            bCol.size = newSize;
        }

        Destroy(fittedBox);



    }


    /// <summary>
    /// Three 4-second stages. At 4 s an explosion spawns, and each child without a rigidbody gets
    /// one, plus a BoxCollider if it lacks one, so the parts come apart. At 8 s the car's collider
    /// and the children's boxes are disabled. At 12 s the car is destroyed. Each stage first checks
    /// that the collider still exists.
    /// </summary>
    IEnumerator DestroyCar(Collider col)
    {
        yield return new WaitForSeconds(4);
        if (!col)
        {
            yield break;
        }
        GameObject effect = Instantiate(Resources.Load("Effects/Explosion"), col.transform.position, Quaternion.identity) as GameObject;
        for (int i = 0; i < col.gameObject.transform.childCount; i++)
        {

            if (!col.transform.GetChild(i).gameObject.GetComponent<Rigidbody>())
            {
                col.transform.GetChild(i).gameObject.AddComponent<Rigidbody>();
                if (!col.transform.GetChild(i).gameObject.GetComponent<BoxCollider>())
                {
                    col.transform.GetChild(i).gameObject.AddComponent<BoxCollider>();
                }
            }
        }
        yield return new WaitForSeconds(4);
        if (!col)
        {
            yield break;
        }
        col.enabled = false;
        for (int i = 0; i < col.gameObject.transform.childCount; i++)
        {
            if (col.transform.GetChild(i).gameObject.GetComponent<BoxCollider>())
            {
                col.transform.GetChild(i).gameObject.GetComponent<BoxCollider>().enabled = false;

            }
        }
        yield return new WaitForSeconds(4);


        if (col)
        {
            Destroy(col.gameObject);
        }

    }

    /// <summary>
    /// Every AttachRigidbody overload changes nothing when a rigidbody is already present; mass and
    /// drag are applied only to a body added here.
    /// </summary>
    void AttachRigidbody(Collider collide)
    {
        if (!collide.gameObject.GetComponent<Rigidbody>())
        {
            collide.gameObject.AddComponent<Rigidbody>();
        }
    }

    void AttachRigidbody(Collider collide, float mass)
    {
        if (!collide.gameObject.GetComponent<Rigidbody>())
        {
            collide.gameObject.AddComponent<Rigidbody>();
            Rigidbody rb = collide.gameObject.GetComponent<Rigidbody>();
            rb.mass = mass;
        }
    }

    void AttachRigidbody(Collider collide, float mass, float drag)
    {
        if (!collide.gameObject.GetComponent<Rigidbody>())
        {
            collide.gameObject.AddComponent<Rigidbody>();
            Rigidbody rb = collide.gameObject.GetComponent<Rigidbody>();
            rb.mass = mass;
            rb.drag = drag;

        }
    }


    /// <summary>
    /// Same rules as above, for hits reported by a CharacterController through
    /// ControllerColliderHit.
    /// </summary>
    void AttachRigidbody(ControllerColliderHit collide)
    {
        if (!collide.gameObject.GetComponent<Rigidbody>())
        {
            collide.gameObject.AddComponent<Rigidbody>();
        }
    }

    void AttachRigidbody(ControllerColliderHit collide, float mass)
    {
        if (!collide.gameObject.GetComponent<Rigidbody>())
        {
            collide.gameObject.AddComponent<Rigidbody>();
            Rigidbody rb = collide.gameObject.GetComponent<Rigidbody>();
            rb.mass = mass;
        }
    }

    void AttachRigidbody(ControllerColliderHit collide, float mass, float drag)
    {
        if (!collide.gameObject.GetComponent<Rigidbody>())
        {
            collide.gameObject.AddComponent<Rigidbody>();
            Rigidbody rb = collide.gameObject.GetComponent<Rigidbody>();
            rb.mass = mass;
            rb.drag = drag;

        }
    }

    /// <summary>
    /// Subtracts damage, shakes the HUD, then clamps to 0..playerTotalHealth. With 100 total, 30
    /// current and 45 damage, health goes to -15, clamps to 0 and the bar fill becomes 0. Negative
    /// damage heals, but never above the total. isPlayerDead makes the death sequence run once,
    /// however many hits follow.
    /// </summary>
    public void RoboHealthManager(float damage)
    {

        playerCurrentHealth -= damage;
        iTween.ShakeScale(topLeftHud, iTween.Hash("x", 0.02f, "y", 0.02, "time", 0.2f, "easetype", iTween.EaseType.linear));
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.POLEFALL);
        playerCurrentHealth = Mathf.Clamp(playerCurrentHealth, 0, playerTotalHealth);



        playerHealthBar.GetComponent<Image>().fillAmount = playerCurrentHealth / playerTotalHealth;
        if (playerCurrentHealth <= 0)
        {

            if (!isPlayerDead)
            {
                isPlayerDead = true;

                // LevelFailed is called by name 2 s later, while the death routine below starts at
                // once.
                Invoke("LevelFailed", 2f);


                // The ROBODEATH sound state is set only in robot form; car form leaves the death
                // handling to BackToRobo.
                if (isTransformed)
                {
                    roboCar.GetComponent<BackToRobo>().Death();
                }
                else
                {
                    _playerControllerModified.Death();
                    SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.ROBODEATH);
                }

            }

        }
    }


    /// <summary>
    /// Looks up the GameOverManager when called, not in advance.
    /// </summary>
    void LevelFailed()
    {
        FindObjectOfType<GameOverManager>().LevelFail();
    }



    /// <summary>
    /// Passes player to the spawner first, since SpawnEnemies relies on it.
    /// </summary>
    public void InitSpawn()
    {
        es.player = player;
        StartCoroutine(SpawnEnemies());
    }

    /// <summary>
    /// Levels 0 to 2 spawn nothing while the tutorial is unfinished. Otherwise gangsters spawn
    /// after 5 s and beasts 10 s later, each call passing 40. On level 7 that is 2 gangsters at 5 s
    /// and 2 beasts at 15 s.
    /// </summary>
    IEnumerator SpawnEnemies()
    {

        if (UserPrefs.currentLevel == 0 || UserPrefs.currentLevel == 1 || UserPrefs.currentLevel == 2)
        {
            if (UserPrefs.isTutorialFinished == false)
            {
                yield break;
            }
        }

        yield return new WaitForSeconds(5);
        for (int i = 0; i < numberOfGangsters; i++)
        {
            es.SpawnEnemy(EnemyType.Gangster, 40);
        }
        yield return new WaitForSeconds(10);
        for (int i = 0; i < numberOfRobots; i++)
        {
            es.SpawnEnemy(EnemyType.Beast, 40);
        }
    }



    /// <summary>
    /// Levels 0 to 5 give 1 robot and 2 gangsters, 6 to 8 give 2 and 2, and 9 upward give 3 and 3;
    /// a negative level keeps the field defaults of 2 and 2.
    /// </summary>
    void SetNumberOfEnemiesBasedOnLevel()
    {


        if (UserPrefs.currentLevel >= 0 && UserPrefs.currentLevel <= 5)
        {
            numberOfRobots = 1;
            numberOfGangsters = 2;


        }
        else if (UserPrefs.currentLevel >= 6 && UserPrefs.currentLevel <= 8)
        {
            numberOfRobots = 2;
            numberOfGangsters = 2;

        }
        else if (UserPrefs.currentLevel >= 9)
        {
            numberOfRobots = 3;
            numberOfGangsters = 3;

        }
    }
}
