/*
 * Creates the game's scenes, prefabs and animator controllers in code and registers them with
 * EngineLoop by name. Register must run once before any load. It first builds the animator
 * controllers, because the prefabs made in BuildResources point at them. Then it builds the
 * resource prefabs between BeginBuild and EndBuild, and finally registers a builder for each scene
 * name that runs when that scene loads. The scene builders create objects, add the game's
 * components and wire their fields from the static controllers, clips and prefabs kept here. The
 * helpers Obj, Ui, Btn, Box and Set keep that wiring short.
 */
using System;
using System.Reflection;
using EasyMobile;
using Exploder;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.Utility;

/// <summary>
/// Unity's part of the game: the scenes the scripts expect, wired as the Inspector would wire them, the
/// Resources they load and the animator controllers they drive.
/// </summary>
public static class Scenes
{
    public const int PlayerLayer = 8;
    const int IgnoreRaycastLayer = 2;
    /// <summary>
    /// Every layer except the player's and Ignore Raycast: ~((1 &lt;&lt; 8) | (1 &lt;&lt; 2)) is
    /// ~260. Aim and weapon rays given this mask therefore skip the player's own colliders and the
    /// enemy bullets.
    /// </summary>
    const int ShootableLayers = ~((1 << PlayerLayer) | (1 << IgnoreRaycastLayer));
    /// <summary>
    /// This is both the last waypoint of the traffic path and the traffic car's spawn point, so the
    /// car starts on its own route.
    /// </summary>
    public static readonly Vector3 TrafficStart = new Vector3(0, 0, 40);

    /// <summary>
    /// Built once by BuildControllers and shared by every object of a kind; for instance, all
    /// humans, enemies and the police man use npcController.
    /// </summary>
    static RuntimeAnimatorController robotController, roboToCarController, carToRoboController, shooterController, npcController, monkeyController, monkeyModelController;
    /// <summary>
    /// Prefabs made in BuildResources and handed to components directly through these fields rather
    /// than loaded by path.
    /// </summary>
    static GameObject stompEffect, missile, enemyBullet, leavesEffect, deathExplosion, hitEffect;
    /// <summary>
    /// Sixteen clips filled by BuildResources; BuildPersistentManagers hands out clips 0 to 4 one
    /// by one and all of them as otherSounds.
    /// </summary>
    static AudioClip[] clips;

    public static void Register()
    {
        // The controllers must exist before BuildResources runs, since Enemy and PoliceCar assign
        // shooterController and npcController to the prefabs they build.
        BuildControllers();
        EngineLoop.BeginBuild();
        BuildResources();
        EngineLoop.EndBuild();
        // Both gameplay names share one builder; the flag chooses between the robot and the
        // CharacterController player.
        EngineLoop.RegisterScene("Gameplay", () => BuildGameplay(false));
        EngineLoop.RegisterScene("CharacterGameplay", () => BuildGameplay(true));
        EngineLoop.RegisterScene("MenuScene", BuildMenuScene);
        // This scene holds only a MainMenu clone, with no RewardManager or other menus.
        EngineLoop.RegisterScene("Plugins", () => Instantiate("uGUIMenus/MainMenu"));
    }

    static void BuildControllers()
    {
        robotController = new RuntimeAnimatorController("Robot").Default("OnGround", 1);
        robotController.State("Idle");
        robotController.State("Death", 2f).When("Dead", AnimatorConditionMode.If);
        // The three events sit inside the state length of 0.6 in order: hide the old weapon at
        // 0.2, show the new one at 0.3, finish the switch at 0.6.
        robotController.State("ChangeWeapon", 0.6f, false).When("ChangeWeapon", AnimatorConditionMode.If).From("Idle", "Run")
            .Event(0.2f, "HideCurrentWeapon").Event(0.3f, "UnHideNewWeapon").Event(0.6f, "SwitchWeaponComplete");
        robotController.State("Jump").When("OnGround", AnimatorConditionMode.IfNot).From("Idle", "Run");
        // Land is reached only from Jump, once OnGround is true again, and it fires StompAttack
        // near its start.
        robotController.State("Land", 0.3f, false).When("OnGround", AnimatorConditionMode.If).From("Jump").Event(0.05f, "StompAttack");
        // Greater and Less are strict comparisons on Move, so a Move of exactly 0.1 leaves the
        // robot in whichever of Idle or Run it is already in.
        robotController.State("Run", 0.8f).When("Move", AnimatorConditionMode.Greater, 0.1f).From("Idle").Event(0.4f, "PlayFootSound").Event(0.8f, "PlayFootSound");
        robotController.State("Idle").When("Move", AnimatorConditionMode.Less, 0.1f).From("Run");

        roboToCarController = new RuntimeAnimatorController("RoboToCar");
        roboToCarController.State("Robot");
        // The event fires at 1, the end of the state's length, so the RoboToCar handler runs when
        // the transformation finishes; CarToRobo mirrors this.
        roboToCarController.State("ToCar", 1f, false).When("RoboToCar", AnimatorConditionMode.If).Event(1f, "RoboToCar");

        carToRoboController = new RuntimeAnimatorController("CarToRobo");
        carToRoboController.State("Car");
        carToRoboController.State("ToRobo", 1f, false).When("CarToRobo", AnimatorConditionMode.If).Event(1f, "CarToRobo");

        shooterController = new RuntimeAnimatorController("Shooter");
        shooterController.State("Idle");
        shooterController.State("Die").When("Die", AnimatorConditionMode.If);
        shooterController.State("Shoot", 0.5f).When("IsShoot", AnimatorConditionMode.If).From("Idle").Event(0.25f, "FireAnimationEvent");
        shooterController.State("Idle").When("IsIdle", AnimatorConditionMode.If).From("Shoot");

        npcController = new RuntimeAnimatorController("Npc");
        npcController.State("Walk");
        npcController.State("Die").When("Die", AnimatorConditionMode.If);
        npcController.State("Grab").When("Grab", AnimatorConditionMode.If);
        npcController.State("Run").When("isRun", AnimatorConditionMode.If).From("Walk");

        monkeyController = new RuntimeAnimatorController("Monkey");
        // State machine behaviours are attached to the states here, as they would be in the
        // Animator window.
        monkeyController.State("Locomotion").Behaviour(new DragonShift());
        // Attack is entered from Locomotion while attack is above 0, and it fires AttackHit at 0.3
        // of its 0.6 length.
        monkeyController.State("Attack", 0.6f, false).When("attack", AnimatorConditionMode.Greater, 0).From("Locomotion")
            .Behaviour(new Attack()).Behaviour(new MonkeyAttack()).Event(0.3f, "AttackHit");

        monkeyModelController = new RuntimeAnimatorController("MonkeyModel");
        monkeyModelController.State("Idle").Behaviour(new Idle()).Behaviour(new IdleRobot());
    }

    static void BuildResources()
    {
        clips = new AudioClip[16];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = new AudioClip("clip" + i, 1f);
        }

        // These effects are registered under Effects/ before anything loads them; the missile
        // below loads Effects/Explosion, so this loop must come first.
        foreach (string effect in new[] { "Sparks", "WaterFountain", "Explosion", "MaleParts", "FireExplosion" })
        {
            GameObject go = new GameObject(effect);
            go.AddComponent<AudioSource>();
            go.AddComponent<SoundPlay>();
            EngineLoop.RegisterResource("Effects/" + effect, go);
        }
        // Asset makes the object an asset without a Resources path, so these effects are reachable
        // only through the fields that hold them.
        stompEffect = Asset(new GameObject("StompEffect"));
        GameObject flash = Obj("Flash", stompEffect.transform);
        // RFX4_StartDelay is given the Flash child to activate after its 0.2 delay.
        stompEffect.AddComponent<RFX4_StartDelay>().ActivatedGameObject = flash;
        stompEffect.GetComponent<RFX4_StartDelay>().Delay = 0.2f;
        leavesEffect = Asset(new GameObject("LeavesEffect"));
        deathExplosion = Asset(new GameObject("DeathExplosion"));
        hitEffect = Asset(new GameObject("HitEffect"));

        missile = new GameObject("Missile");
        Rigidbody missileBody = missile.AddComponent<Rigidbody>();
        missileBody.useGravity = false;
        Box(missile, new Vector3(0.3f, 0.3f, 0.6f), Vector3.zero);
        // Loads the explosion registered in the loop above.
        missile.AddComponent<MissileMover>().explosionEffect = (GameObject)Resources.Load("Effects/Explosion");
        // Made an asset but given no path; BuildRobot hands it to the missile launcher directly,
        // and Weapon leaves it unparented.
        Asset(missile);

        enemyBullet = new GameObject("EnemyBullet");
        // Ignore Raycast is outside ShootableLayers, so aim and weapon rays pass through the
        // bullet. As a kinematic trigger it reports contacts without being pushed.
        enemyBullet.layer = IgnoreRaycastLayer;
        enemyBullet.AddComponent<Rigidbody>().isKinematic = true;
        Box(enemyBullet, new Vector3(0.2f, 0.2f, 0.4f), Vector3.zero, true);
        enemyBullet.AddComponent<EnemyBullet>();
        Asset(enemyBullet);

        // Ui objects carry a RectTransform and no tag unless one is given; the tags passed below
        // are the ones Commands.Screen searches for.
        EngineLoop.RegisterResource("uGUIMenus/Loading", Ui("Loading", null));
        GameObject popup = Ui("DecorateHomePopup", null);
        Ui("lbl_congratulations", Ui("Panel", popup.transform).transform).AddComponent<Text>();
        EngineLoop.RegisterResource("uGUIMenus/DecorateHomePopup", popup);

        GameObject complete = Ui("LevelComplete", null, "LevelComplete");
        LevelCompleteListener completeListener = complete.AddComponent<LevelCompleteListener>();
        completeListener.btnNext = Btn("btn_Next", complete.transform, completeListener.onNextBtnClick);
        completeListener.btn_Home = Btn("btn_Home", complete.transform, completeListener.onHomeBtnClick);
        completeListener.btn_retry = Btn("btn_Retry", complete.transform, completeListener.onRetryBtnClick);
        Btn("btn_Close", complete.transform, completeListener.onCloseBtnClick);
        EngineLoop.RegisterResource("uGUIMenus/LevelComplete", complete);

        // The fail buttons sit under a Panel child, whereas the LevelComplete buttons are direct
        // children.
        GameObject fail = Ui("LevelFail", null, "LevelFail");
        Transform failPanel = Ui("Panel", fail.transform).transform;
        LevelFailListener failListener = fail.AddComponent<LevelFailListener>();
        Btn("btn_Home", failPanel, failListener.onHomeBtnClick);
        Btn("btn_Retry", failPanel, failListener.onRetryBtnClick);
        Btn("btn_Skip", failPanel, failListener.onSkipBtnClick);
        Btn("btn_Close", failPanel, failListener.onCloseBtnClick);
        EngineLoop.RegisterResource("uGUIMenus/LevelFail", fail);

        // The pause panel and the quit popup share the LevelExit tag, so Screen reports either one
        // as LevelExit.
        GameObject pause = Ui("PausePanel", null, "LevelExit");
        foreach (string button in new[] { "btn_Resume", "btn_Restart", "btn_Home" })
        {
            // Each pause button carries its own LevelExitListener, and that listener's BtnOnClick
            // handles the click.
            LevelExitListener listener = Ui(button, pause.transform).AddComponent<LevelExitListener>();
            Btn(listener.gameObject, listener.BtnOnClick);
        }
        EngineLoop.RegisterResource("uGUIMenus/PausePanel", pause);

        GameObject quit = Ui("QuitPopup", null, "LevelExit");
        LevelExitListener cancel = Ui("btn_Cancel", quit.transform).AddComponent<LevelExitListener>();
        Btn(cancel.gameObject, cancel.OnCancelClick);
        EngineLoop.RegisterResource("uGUIMenus/QuitPopup", quit);

        // MainMenu and VehicleSelectionMenu get no tag, which is why Screen looks them up by their
        // clone name.
        Menu("MainMenu", null);
        GameObject levels = Menu("LevelSelectionMenu", "LevelSelectionMenu");
        // The lambda reads MenuManager.Instance when clicked rather than when built, so the
        // manager only has to exist at click time.
        Btn("btn_UnlockLevelCoins", levels.transform, () => SingeltonBase<MenuManager>.Instance.UnlockLevelWithCoins());
        GameObject players = Menu("PlayerSelectionMenu", "PlayerSelectionMenu");
        PlayerSelectionMenu playerMenu = players.AddComponent<PlayerSelectionMenu>();
        playerMenu.selectedPlayer = 1;
        Btn("btn_UnlockPlayerAd", players.transform, playerMenu.UnlockPlayerWithAd);
        Btn("btn_CoinsAd", players.transform, playerMenu.CoinsWithAd);
        Menu("VehicleSelectionMenu", null);
        GameObject lockedLevel = Ui("LockedLevelPopup", null, "LockedLevelScriptCoinVideo");
        Btn("btn_UnlockLevelAd", lockedLevel.transform, () => SingeltonBase<MenuManager>.Instance.UnlockLevelWithAd());
        EngineLoop.RegisterResource("uGUIMenus/LockedLevelPopup", lockedLevel);

        // Only ThunderMan-SuperVillian is a shooter; the other three become EliteSoldier prefabs
        // with the npc controller.
        EngineLoop.RegisterResource("ThunderMan-SuperVillian", Enemy("ThunderMan-SuperVillian", true));
        EngineLoop.RegisterResource("CarRobo", Enemy("CarRobo", false));
        EngineLoop.RegisterResource("Robot-4", Enemy("Robot-4", false));
        EngineLoop.RegisterResource("EnemyRobot", Enemy("EnemyRobot", false));
        EngineLoop.RegisterResource("PoliceCarWithEnemy", PoliceCar());
    }

    /// <summary>
    /// Builds a top-level menu with an optional tag and registers it under "uGUIMenus/" plus its
    /// name, which is the path the scene builders instantiate.
    /// </summary>
    static GameObject Menu(string name, string tag)
    {
        GameObject menu = Ui(name, null, tag);
        EngineLoop.RegisterResource("uGUIMenus/" + name, menu);
        return menu;
    }

    /// <summary>
    /// The 1 by 2 by 1 box centred at height 1 spans y 0 to 2, so the enemy stands on the ground's
    /// top face at y 0.
    /// </summary>
    static GameObject Enemy(string name, bool shooter)
    {
        GameObject enemy = Obj(name, null, "Enemy");
        Box(enemy, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
        enemy.AddComponent<SkinnedMeshRenderer>();
        enemy.AddComponent<Animator>().runtimeAnimatorController = shooter ? shooterController : npcController;
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<EnemyHealthManager>();
        if (shooter)
        {
            ShooterController controller = enemy.AddComponent<ShooterController>();
            controller.isFire = true;
            controller.bullet = enemyBullet;
            // Bullets start from a child at (0, 1.4, 0.8); the Gun child's box collider is added
            // disabled and given a kinematic body.
            controller.bulletPosition = Obj("BulletPosition", enemy.transform, null, 0, 1.4f, 0.8f).transform;
            GameObject gun = Obj("Gun", enemy.transform, null, 0.3f, 1.2f, 0.5f);
            Box(gun, new Vector3(0.2f, 0.2f, 0.8f), Vector3.zero).enabled = false;
            gun.AddComponent<Rigidbody>().isKinematic = true;
            // Gun and gunShotEffect are filled through Set, by field name and regardless of
            // visibility.
            Set(controller, "Gun", gun);
            Set(controller, "gunShotEffect", Obj("GunShot", gun.transform).AddComponent<ParticleSystem>());
        }
        else
        {
            enemy.AddComponent<EliteSoldier>();
        }
        EngineLoop.MakeAsset(enemy);
        return enemy;
    }

    static GameObject PoliceCar()
    {
        // Tagged TrafficCar like the scene's own traffic car, with a kinematic body and a
        // NavMeshAgent at speed 6.
        GameObject car = Obj("PoliceCarWithEnemy", null, "TrafficCar");
        Rigidbody body = car.AddComponent<Rigidbody>();
        body.isKinematic = true;
        Box(car, new Vector3(2, 1.5f, 4), new Vector3(0, 0.75f, 0));
        car.AddComponent<MeshRenderer>();
        car.AddComponent<NavMeshAgent>().speed = 6;
        car.AddComponent<TrafficHealthManager>();
        PoliceCarAi ai = car.AddComponent<PoliceCarAi>();
        ai.DetectionDistance = 12;
        // The police man is a child placed 1.5 to the side and starts inactive; PoliceCarAi holds
        // him and has a DetectionDistance of 12.
        ai.PoliceMan = Obj("PoliceMan", car.transform, "Enemy", 1.5f, 0, 0);
        Box(ai.PoliceMan, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
        ai.PoliceMan.AddComponent<Animator>().runtimeAnimatorController = npcController;
        ai.PoliceMan.AddComponent<EnemyHealthManager>();
        ai.PoliceMan.AddComponent<NavMeshAgent>();
        ai.PoliceMan.AddComponent<EliteSoldier>();
        ai.PoliceMan.SetActive(false);
        EngineLoop.MakeAsset(car);
        return car;
    }

    /// <summary>
    /// The menu scene gets a RewardManager and four menu clones, but no HUD or References object.
    /// </summary>
    static void BuildMenuScene()
    {
        Obj("RewardManager").AddComponent<RewardManager>();
        Instantiate("uGUIMenus/MainMenu");
        Instantiate("uGUIMenus/LevelSelectionMenu");
        Instantiate("uGUIMenus/PlayerSelectionMenu");
        Instantiate("uGUIMenus/LockedLevelPopup");
    }

    static void BuildGameplay(bool characterPlayer)
    {
        // The persistent managers are made only when no GameManager exists yet, so loading
        // gameplay a second time does not add a second set.
        if (!UnityEngine.Object.FindObjectOfType<GameManager>())
        {
            BuildPersistentManagers();
        }

        GameObject ground = Obj("Ground", null, "Road");
        // A 1000 by 1 by 1000 box centred at y -0.5 spans y -1 to 0, which puts the road surface
        // at y 0.
        Box(ground, new Vector3(1000, 1, 1000), new Vector3(0, -0.5f, 0));

        // Every HUD element hangs under this object, which Commands.Screen searches for
        // interactable buttons.
        GameObject hud = Ui("HUD", null, "Hud");
        EventHandlerHUD hudEvents = hud.AddComponent<EventHandlerHUD>();
        GameObject topLeft = Ui("TopLeftHud", hud.transform);
        Image healthBar = Ui("HealthBar", topLeft.transform).AddComponent<Image>();
        healthBar.fillAmount = 1;
        Image xpBar = Ui("XpBar", topLeft.transform).AddComponent<Image>();
        xpBar.fillAmount = 0;
        Text currentXp = Ui("TxtCurrentXp", topLeft.transform).AddComponent<Text>();
        Text targetXp = Ui("TxtTargetXp", topLeft.transform).AddComponent<Text>();
        Text pointsText = Ui("PointsText", hud.transform).AddComponent<Text>();
        pointsText.gameObject.AddComponent<Animator>();
        hudEvents.preyCountText = Ui("PreyCount", hud.transform).AddComponent<Text>();
        Image crosshair = Ui("Crosshair", hud.transform).AddComponent<Image>();
        Ui("Hint", hud.transform).AddComponent<ImageFader>().img = Ui("HintImage", hud.transform).AddComponent<Image>();
        GameObject robotControls = Ui("RobotControls", hud.transform);
        CanvasGroup robotGroup = robotControls.AddComponent<CanvasGroup>();
        EasyMobileJoystick joystick = Ui("MoveJoystick", robotControls.transform).AddComponent<EasyMobileJoystick>();
        GameObject shootingJoystick = Ui("ShootingJoystick", robotControls.transform);
        // The shooting joystick gets a fixed position of (1760, 180, 0), while the move joystick
        // stays at its default.
        shootingJoystick.transform.position = new Vector3(1760, 180, 0);
        Image weaponButton = TouchButton("SwitchWeapon", robotControls.transform).AddComponent<Image>();
        GameObject jumpButton = TouchButton("Jump", robotControls.transform);
        GameObject transformButton = TouchButton("TransToCar", robotControls.transform);
        GameObject touchPad = Ui("TouchPad", robotControls.transform);
        GameObject carControls = Ui("CarControls", hud.transform);
        CanvasGroup carGroup = carControls.AddComponent<CanvasGroup>();
        // The car controls start invisible, non-interactable and not blocking raycasts.
        // Commands.Stick reads the interactable flag to tell car mode from robot mode, and
        // Screen's control list drops these buttons for the same reason.
        carGroup.alpha = 0;
        carGroup.interactable = false;
        carGroup.blocksRaycasts = false;
        GameObject carToRobotButton = TouchButton("TransToRobo", carControls.transform);
        Btn("pause", hud.transform, hudEvents.OnPauseClick);
        Btn("quit", hud.transform, hudEvents.OnQuitClick);

        GameObject subMenu = Obj("SubMenuManager");
        // The background is created and then switched off, so the sub menu starts without it.
        subMenu.AddComponent<SubMenuManager>().background = Ui("Background", subMenu.transform);
        subMenu.GetComponent<SubMenuManager>().background.SetActive(false);

        GameObject exploder = Obj("Exploder");
        exploder.AddComponent<ExploderObject>();

        GameObject camera = Obj("Main Camera", null, "MainCamera", 0, 3.3f, -6);
        camera.AddComponent<Camera>();
        SmoothFollow follow = camera.AddComponent<SmoothFollow>();
        follow.distance = 6;
        follow.height = 1.8f;
        camera.AddComponent<CameraShake>();
        camera.AddComponent<ManualCameraClipping>();

        // The player must exist before the follow target, which is a child placed 1.5 above the
        // player's origin.
        GameObject player = characterPlayer ? BuildCharacterPlayer() : BuildRobot(camera);
        follow.target = Obj("CameraTarget", player.transform, null, 0, 1.5f, 0).transform;
        // Aims the camera from its start position of (0, 3.3, -6) at the target, so its first
        // frame already faces the player.
        camera.transform.LookAt(follow.target);

        // The car the robot turns into is built in every gameplay scene on the player layer and
        // starts inactive, as does its camera; References keeps them as roboCar and roboCarCam.
        GameObject car = Obj("PoliceCar", null, "Player");
        car.layer = PlayerLayer;
        car.AddComponent<Rigidbody>();
        Box(car, new Vector3(2, 1.5f, 4), new Vector3(0, 0.75f, 0));
        car.AddComponent<RCC_CarControllerV3>();
        BackToRobo backToRobo = car.AddComponent<BackToRobo>();
        backToRobo.mainChar = Obj("CarModel", car.transform);
        backToRobo.transChar = Obj("CarTransformationModel", car.transform);
        backToRobo.transChar.AddComponent<Animator>().runtimeAnimatorController = carToRoboController;
        backToRobo.transChar.SetActive(false);
        backToRobo.deathExplosion = deathExplosion;
        backToRobo.carMesh = backToRobo.mainChar.AddComponent<MeshRenderer>();
        backToRobo.carMesh.materials = new[] { new Material("CarBody"), new Material("CarGlass") };
        backToRobo.blackMat = new Material("Black");
        car.SetActive(false);
        GameObject carCamera = Obj("CarCamera");
        carCamera.AddComponent<RCC_Camera>();
        GameObject carCameraLens = Obj("Lens", Obj("Pivot", carCamera.transform).transform);
        carCameraLens.AddComponent<Camera>();
        carCameraLens.AddComponent<ManualCameraClipping>();
        carCamera.SetActive(false);

        GameObject populationHumans = Obj("PopulationHumans");
        Human("Human", populationHumans.transform, new Vector3(5, 0, 15));
        Human("FemaleHuman", populationHumans.transform, new Vector3(-5, 0, 15));
        GameObject populationTraffic = Obj("PopulationTraffic");
        GameObject path = Obj("TrafficPath", populationTraffic.transform);
        // The route runs from (0,0,-40) to (15,0,-40), then (15,0,40), and ends at TrafficStart
        // (0,0,40). The car starts at that last point turned 180 degrees, facing -z toward the
        // first point.
        foreach (Vector3 point in new[] { new Vector3(0, 0, -40), new Vector3(15, 0, -40), new Vector3(15, 0, 40), TrafficStart })
        {
            Obj("Waypoint", path.transform, null, point.x, point.y, point.z);
        }
        GameObject trafficCar = Obj("TrafficCar", populationTraffic.transform, "TrafficCar", TrafficStart.x, 0, TrafficStart.z);
        trafficCar.transform.rotation = Quaternion.Euler(0, 180, 0);
        trafficCar.AddComponent<Rigidbody>().isKinematic = true;
        Box(trafficCar, new Vector3(2, 1.5f, 4), new Vector3(0, 0.75f, 0));
        GameObject stopTrigger = Obj("StopTrigger", trafficCar.transform);
        stopTrigger.layer = IgnoreRaycastLayer;
        // The trigger box is 3 deep and centred 3.5 ahead, so it covers z 2 to 5, just in front of
        // the car's 4-long body, which spans z -2 to 2.
        Box(stopTrigger, new Vector3(2, 1.5f, 3), new Vector3(0, 0.75f, 3.5f), true);
        trafficCar.AddComponent<MeshRenderer>();
        trafficCar.AddComponent<TrafficHealthManager>();
        foreach (float side in new[] { -1f, 1f })
        {
            // Adds one wheel on each side, at local x -1 and 1.
            Obj("Wheel", trafficCar.transform, null, side, 0.4f, 1.3f).AddComponent<RotateBehaviour>();
        }
        TrafficAI traffic = trafficCar.AddComponent<TrafficAI>();
        traffic.path = path.transform;
        traffic.speed = 5;
        traffic.rotationSmoothing = 2;

        // Enemies are clones of the registered prefabs, so their names end in "(Clone)", which
        // Commands.Find also accepts.
        Instantiate("ThunderMan-SuperVillian", new Vector3(-20, 0, 30));
        Instantiate("EnemyRobot", new Vector3(50, 0, 50));
        Instantiate("PoliceCarWithEnemy", new Vector3(60, 0, 0));

        GameObject bench = Obj("Bench", null, "Props", 3, 0, 6);
        Box(bench, new Vector3(2, 1, 1), new Vector3(0, 0.5f, 0));
        bench.AddComponent<PropsDamageManager>();
        GameObject barrel = Obj("ExploderBarrel", null, "Exploder", -3, 0, 6);
        Box(barrel, new Vector3(1, 1.5f, 1), new Vector3(0, 0.75f, 0));
        GameObject tree = Obj("Tree", null, "Tree", 12, 0, 0);
        tree.AddComponent<Rigidbody>();
        Box(tree, new Vector3(1, 5, 1), new Vector3(0, 2.5f, 0));
        // treescript's leavesEffect is filled through Set, by field name.
        Set(tree.AddComponent<treescript>(), "leavesEffect", leavesEffect);
        GameObject gasTank = Obj("GasTank", null, null, -12, 0, 0);
        Box(gasTank, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
        gasTank.AddComponent<ExplosionEffectController>();
        GameObject silhouette = Obj("carSilhoutte", null, null, 0, 0, -15);
        // A trigger collider, so it reports overlaps but never blocks the player physically.
        Box(silhouette, new Vector3(3, 2, 3), new Vector3(0, 1, 0), true);
        silhouette.AddComponent<SilhoutteController>();

        // The tutorial drives the robot's controls; the CharacterController player has none of them.
        if (!characterPlayer)
        {
            GameObject tutorial = Ui("TutorialManager", hud.transform);
            tutorial.AddComponent<CanvasGroup>();
            TutorialManager tutorialManager = tutorial.AddComponent<TutorialManager>();
            tutorialManager.Joystick = joystick.gameObject;
            tutorialManager.ShootingJoystick = shootingJoystick;
            tutorialManager.SwitchWeaponButton = weaponButton.gameObject;
            tutorialManager.JumpAttackButton = jumpButton;
            tutorialManager.TransformButton = transformButton;
            tutorialManager.JoystickPopup = Ui("JoystickPopup", tutorial.transform);
            tutorialManager.ShootingJoystickPopup = Ui("ShootingJoystickPopup", tutorial.transform);
            tutorialManager.SwitchWeaponButtonPopup = Ui("SwitchWeaponButtonPopup", tutorial.transform);
            tutorialManager.SwipePopup = Ui("SwipePopup", tutorial.transform);
            tutorialManager.TransformPopup = Ui("TransformPopup", tutorial.transform);
            tutorialManager.JumpAttackPopup = Ui("JumpAttackPopup", tutorial.transform);
            tutorialManager.NotInRangePopup = Ui("NotInRangePopup", tutorial.transform);
            tutorialManager.NotInRangePopup.SetActive(false);
            tutorialManager.Level1Data = Inactive(Obj("Level1Data"));
            tutorialManager.Level2Data = Inactive(Obj("Level2Data"));
            tutorialManager.Level3Data = Inactive(Obj("Level3Data"));
            tutorialManager.Level4Data = Inactive(Obj("Level4Data"));
            tutorialManager.Humans = populationHumans;
            tutorialManager.TrafficCar = populationTraffic;
        }

        // The gameplay managers share one object tagged Manager. References is added first but
        // filled last, once every object it points at exists.
        GameObject manager = Obj("Manager", null, "Manager");
        References references = manager.AddComponent<References>();
        manager.AddComponent<PointsManager>().points_text = pointsText;
        manager.AddComponent<PauseResume>();
        manager.AddComponent<GameOverManager>();
        manager.AddComponent<LevelConfigurationManager>();
        GameObject startPoints = Obj("LevelStartPoints");
        // Creates Level0 to Level23 spaced 2 apart along x, so Level5 sits at x 10;
        // PlayerAndLevelsPositionListener is given their parent.
        for (int level = 0; level < 24; level++)
        {
            Obj("Level" + level, startPoints.transform, null, 2 * level, 0, 0);
        }
        manager.AddComponent<PlayerAndLevelsPositionListener>().player_position_parent = startPoints.transform;
        EnemySpawner spawner = manager.AddComponent<EnemySpawner>();
        // The spawner loads prefabs by their registered paths, so BuildResources must already have
        // run.
        spawner.gangsterPrefab = (GameObject)Resources.Load("ThunderMan-SuperVillian");
        spawner.beastPrefab = (GameObject)Resources.Load("EnemyRobot");
        manager.AddComponent<RewardManager>();
        manager.AddComponent<PlayerXpManager>();

        references.exploder = exploder.GetComponent<ExploderObject>();
        references.hit_effects = new[] { hitEffect };
        // As a layer mask, 1 selects layer 0 alone.
        references.humanAILayerMask = 1;
        references.moveMentJoyStick = joystick;
        references.shootingJoystick = shootingJoystick;
        references.sf = follow;
        references.topLeftHud = topLeft;
        references.playerHealthBar = healthBar.gameObject;
        references.playerXpPoints = xpBar.gameObject;
        references.txtCurrentXp = currentXp;
        references.txtTargetXp = targetXp;
        references.hud = hud;
        references.touchPad = touchPad;
        references.roboCar = car;
        references.roboCarCam = carCamera;
        references.roboControlles = robotGroup;
        references.carControlles = carGroup;
        references.btnCarToRobotTransform = carToRobotButton;
        references.es = spawner;
        references.populationHumans = populationHumans;
        references.populationTraffic = populationTraffic;
        references.aimSprite = crosshair;
        references.weaponChangeBtn = weaponButton;
    }

    static void BuildPersistentManagers()
    {
        GameObject gameManager = Obj("GameManager");
        gameManager.AddComponent<GameManager>();

        GameObject soundManagerObject = Obj("SoundManager");
        SoundManager soundManager = soundManagerObject.AddComponent<SoundManager>();
        soundManager.effectSource = soundManagerObject.AddComponent<AudioSource>();
        soundManager.loopSource = soundManagerObject.AddComponent<AudioSource>();
        soundManager.carEngineSource = soundManagerObject.AddComponent<AudioSource>();
        soundManager.initClipSource = soundManagerObject.AddComponent<AudioSource>();
        soundManager.musicSource = soundManagerObject.AddComponent<AudioSource>();
        // All sixteen clips serve as otherSounds, and the first five are also handed out singly
        // below.
        soundManager.otherSounds = clips;
        soundManager.npcSounds = new[] { clips[0] };
        soundManager.breakableSounds = new[] { clips[1] };
        soundManager.maleDeathSounds = new[] { clips[2] };
        soundManager.femaleDeathSounds = new[] { clips[3] };
        soundManager.carEngineClip = clips[4];
        // One slot per SoundState value. Slot 0 stays null, and every other slot gets a clip named
        // after its enum value; with four values, slots 1 to 3 are filled.
        soundManager.stateSounds = new AudioClip[Enum.GetValues(typeof(GameManager.SoundState)).Length];
        for (int i = 1; i < soundManager.stateSounds.Length; i++)
        {
            soundManager.stateSounds[i] = new AudioClip(((GameManager.SoundState)i).ToString(), 1f);
        }

        GameObject soundManagerNewObject = Obj("SoundManagerNew");
        SoundManagerNew soundManagerNew = soundManagerNewObject.AddComponent<SoundManagerNew>();
        foreach (string source in new[] { "sfxAudioSource", "bgmAudioSource", "envAudioSource" })
        {
            // Sources and clips are matched to SoundManagerNew fields by name, so a name with no
            // matching field stops the build (see Set).
            Set(soundManagerNew, source, soundManagerNewObject.AddComponent<AudioSource>());
        }
        // Each clip is named after the field it fills and is built with a length argument of 60.
        foreach (string clip in new[] { "mainMenuMusic", "gameplayMusic", "NightMode", "RainMode", "playerRun", "playerJump", "playerAttack", "playerDeath", "playerHit", "playerEat", "levelSuccess", "levelFail", "buttonClick", "collectible", "upgrade" })
        {
            Set(soundManagerNew, clip, new AudioClip(clip, 60f));
        }
    }

    static GameObject BuildRobot(GameObject camera)
    {
        GameObject robot = Obj("Robot", null, "Player");
        // PlayerLayer is excluded from ShootableLayers, so the robot's own aim and weapon rays do
        // not hit its body.
        robot.layer = PlayerLayer;
        robot.AddComponent<Rigidbody>();
        Box(robot, new Vector3(1, 2, 1), new Vector3(0, 1, 0));
        robot.AddComponent<Animator>().runtimeAnimatorController = robotController;
        robot.AddComponent<AudioSource>();
        robot.AddComponent<ThirdPersonCharacter>();
        robot.AddComponent<ThirdPersonUserControl>();
        PlayerControllerModified controller = robot.AddComponent<PlayerControllerModified>();
        controller.mainChar = Obj("RobotModel", robot.transform);
        controller.mainChar.AddComponent<SkinnedMeshRenderer>();
        controller.tranformationChar = Obj("TransformationModel", robot.transform);
        controller.tranformationChar.AddComponent<Animator>().runtimeAnimatorController = roboToCarController;
        // The transformation model carries the RoboToCar controller and starts inactive.
        controller.tranformationChar.SetActive(false);
        controller.rotationalBone = Obj("Spine", robot.transform, null, 0, 1.2f, 0).transform;
        controller.shootingCamPivot = Obj("ShootingCamPivot", robot.transform, null, 0, 1.5f, 0).transform;
        controller.shootingCam = Obj("ShootingCam", controller.shootingCamPivot, null, 0, 0.3f, -3).transform;
        controller.normalCam = Obj("NormalCam", robot.transform, null, 0.6f, 0, 0).transform;
        controller.camSmoothingCurve = AnimationCurve.Linear(0, 0, 1, 1);
        // The aim mask and every weapon mask use the same ShootableLayers.
        controller.aimLayerMask = ShootableLayers;
        controller.stompEffect = stompEffect;
        controller.aimSpriteRed = new Sprite("AimRed");
        controller.aimSpriteGreen = new Sprite("AimGreen");
        controller.weaponSprites = new[] { new Sprite("MachineGun"), new Sprite("LaserGun"), new Sprite("MisileLauncher") };
        controller.footSound = Obj("FootSound", robot.transform).AddComponent<AudioSource>();
        controller.footSound.clip = new AudioClip("Footstep", 0.3f);
        controller.normalMoveSpeed = 6;
        controller.shootMoveSpeed = 20;
        // The order matches weaponSprites. Damage and fire rate rise along it: 10 at 0.1, 25 at
        // 0.3 and 50 at 1.
        controller.arrWeapons = new[]
        {
            Weapon("MachineGun", robot.transform, 10, 0.1f, Particles("Bullets")),
            Weapon("LaserGun", robot.transform, 25, 0.3f, Inactive(Obj("Beam"))),
            Weapon("MisileLauncher", robot.transform, 50, 1f, missile)
        };
        return robot;
    }

    static GameObject Weapon(string name, Transform robot, float damage, float fireRate, GameObject bullets)
    {
        GameObject weapon = Obj(name, robot);
        WeaponStats stats = weapon.AddComponent<WeaponStats>();
        stats.bulletSpawnPoint = Obj("Muzzle", weapon.transform, null, 0.5f, 1.5f, 1).transform;
        // The bullet particles and the beam are moved under their weapon with their local
        // placement kept; the shared missile asset, and anything already parented, stays where it
        // is.
        if (bullets.transform.parent == null && bullets != missile)
        {
            bullets.transform.SetParent(weapon.transform, false);
        }
        stats.weaponBullets = bullets;
        stats.hitEffect = Obj("HitEffect", weapon.transform).AddComponent<ParticleSystem>();
        stats.weaponDamage = damage;
        stats.weaponFireRate = fireRate;
        // The fire rate doubles as the sound rate and as the length argument of the weapon's clip,
        // so LaserGun gets a LaserGunSound of length 0.3.
        stats.weaponFireRateSound = fireRate;
        stats.weaponRange = 100;
        stats.weaponLayerMask = ShootableLayers;
        stats.weaponSound = new AudioClip(name + "Sound", fireRate);
        stats.weaponBulletSpeed = 20;
        stats.weaponBulletLifeTime = 5;
        // Weapons start inactive; Commands.Screen reports the first active one.
        weapon.SetActive(false);
        return weapon;
    }

    static GameObject BuildCharacterPlayer()
    {
        GameObject player = Obj("Monkey", null, "Player");
        player.layer = PlayerLayer;
        // Centring the CharacterController at height 1 lines it up with the 2-high boxes used for
        // the other characters.
        player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
        player.AddComponent<Animator>().runtimeAnimatorController = monkeyController;
        player.AddComponent<PlayerController>();
        player.AddComponent<PropsUpdateScore>();
        player.AddComponent<NPCDetectionManager>();
        // The model child also carries the Player tag and has its own animator running the Idle
        // behaviours.
        GameObject model = Obj("MonkeyModel", player.transform, "Player");
        model.AddComponent<Animator>().runtimeAnimatorController = monkeyModelController;
        return player;
    }

    static GameObject Particles(string name)
    {
        GameObject go = Obj(name);
        go.AddComponent<ParticleSystem>();
        go.AddComponent<ParticleBullet>();
        return go;
    }

    static void Human(string name, Transform parent, Vector3 position)
    {
        GameObject human = Obj(name, parent, "Human", position.x, position.y, position.z);
        Box(human, new Vector3(0.6f, 1.8f, 0.6f), new Vector3(0, 0.9f, 0));
        human.AddComponent<Animator>().runtimeAnimatorController = npcController;
        // Humans wander at NavMeshAgent speed 1.5.
        human.AddComponent<NavMeshAgent>().speed = 1.5f;
        human.AddComponent<WanderingAI>();
        human.AddComponent<SkinnedMeshRenderer>();
        human.AddComponent<RendrerPerformanceOptimization>();
        // The ragdoll is a child with its own rigidbody and box, left inactive and referenced
        // through RagdollObjectRefrence.
        GameObject ragdoll = Obj(name + "Ragdoll", human.transform);
        ragdoll.AddComponent<Rigidbody>();
        Box(ragdoll, new Vector3(0.6f, 0.6f, 1.8f), new Vector3(0, 0.3f, 0));
        ragdoll.SetActive(false);
        human.AddComponent<RagdollObjectRefrence>().ragdollRefrence = ragdoll;
    }

    static GameObject TouchButton(string name, Transform parent)
    {
        // One click sets the cross-platform button down and then up in the same call, so the game
        // sees a single press; the object's name doubles as the input name.
        return Btn(name, parent, () =>
        {
            CrossPlatformInputManager.SetButtonDown(name);
            CrossPlatformInputManager.SetButtonUp(name);
        }).gameObject;
    }

    /// <summary>
    /// SetParent without keeping the world position, followed by localPosition, places the object
    /// relative to its parent; with no parent the coordinates are world coordinates.
    /// </summary>
    public static GameObject Obj(string name, Transform parent = null, string tag = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject go = new GameObject(name);
        if (parent)
        {
            go.transform.SetParent(parent, false);
        }
        if (tag != null)
        {
            go.tag = tag;
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Ui(string name, Transform parent, string tag = null)
    {
        // UI objects get a RectTransform and keep their default position; only parent and tag are
        // set.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent)
        {
            go.transform.SetParent(parent, false);
        }
        if (tag != null)
        {
            go.tag = tag;
        }
        return go;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick)
    {
        return Btn(Ui(name, parent), onClick);
    }

    static Button Btn(GameObject go, UnityAction onClick)
    {
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static BoxCollider Box(GameObject go, Vector3 size, Vector3 center, bool trigger = false)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// Deactivates and returns the object, so the call can sit inside an assignment.
    /// </summary>
    static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static GameObject Asset(GameObject go)
    {
        EngineLoop.MakeAsset(go);
        return go;
    }

    /// <summary>
    /// Loads a registered path and clones it at the given position, the origin by default, with
    /// identity rotation.
    /// </summary>
    static GameObject Instantiate(string resource, Vector3 position = default(Vector3))
    {
        return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(resource), position, Quaternion.identity);
    }

    // Sets a serialized field the way the Inspector does, private ones included.
    static void Set(object target, string field, object value)
    {
        // Looks up instance fields of any visibility. A name that is not found gives a null
        // FieldInfo, and the SetValue call then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
