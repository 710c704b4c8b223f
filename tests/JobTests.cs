/*
 * Scenario tests that start a level or menu through GameTest's commands and then check game state:
 * where the robot stands, HUD texts, which screens are open by tag, time scale, saved prefs, and
 * enemy or traffic health. Commands such as stick, swipe, touch, press, click, place and wait
 * supply the player's input and let game time pass. CompleteLevel and FailLevel bring a level to
 * its end screen, so the button tests can start from there.
 */
using System.IO;
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each thing the game does, in one short test played as a person plays it.
/// </summary>
public class JobTests : GameTest
{
    [Fact]
    public void LevelStartsAtItsPointWithItsTargets()
    {
        StartLevel(7);

        // Level 7 starts at x 14. The other starts checked in this file fit the same x = 2 × level
        // rule: 6 for level 3, 10 for level 5 and 12 for level 6.
        AssertNear(new Vector3(14, 0, 0), Refs.player.position);
        Assert.Equal("120", Refs.txtTargetXp.text);
        Assert.Equal("0/90", Refs._eventHandlerHUD.preyCountText.text);
        Assert.Equal(10, Refs._pointsmanager.GetScoreNameBased("human"));
    }

    [Fact]
    public void WalkingMovesTheRobotAndTheSwipeOrbitsTheCamera()
    {
        StartLevel(3);
        // Holding the stick fully forward for one second must carry the robot more than 4 units
        // along z while the footstep sound plays.
        Play("stick 0 1", "wait 1", "stick 0 0");

        Assert.True(Refs.player.position.z > 4);
        Assert.True(Robot.footSound.isPlaying);

        float cameraX = Camera.main.transform.position.x;
        // A horizontal swipe held for half a second must move the main camera more than one unit
        // along x.
        Play("swipe 2 0", "wait 0.5", "swipe 0 0");
        Assert.True(Mathf.Abs(Camera.main.transform.position.x - cameraX) > 1);
    }

    [Fact]
    public void JumpLandsWithAStompThatKnocksPropsAway()
    {
        StartLevel(3);
        Play("press Jump", "wait 0.3");
        Assert.True(Robot.GetComponent<UnityStandardAssets.Characters.ThirdPerson.ThirdPersonCharacter>().isJumping);

        Play("wait 2");

        // The landing stomp changes the bench's tag to Untagged and earns 5 XP.
        Assert.Equal("Untagged", Find("Bench").tag);
        Assert.Equal("5", Refs.txtCurrentXp.text);
    }

    [Fact]
    public void MachineGunShotDamagesTheCarInTheCrosshair()
    {
        StartLevel(0);
        WaitForTrafficInFront();
        // A touch at screen point (1700, 200) held for 0.7 s fires. The car must be damaged but
        // not wrecked, so its health stays from 1 to 90.
        Play("touch 1700 200", "wait 0.7", "release");

        float health = Find("TrafficCar").GetComponent<TrafficHealthManager>().health;
        Assert.InRange(health, 1, 90);
    }

    [Fact]
    public void FirstShotStartsTheEnemySpawning()
    {
        StartLevel(3);
        // Five seconds after the first shot there are three ThunderMan clones, and ten seconds
        // after that there are two enemy robots.
        Play("touch 1700 200", "wait 0.7", "release", "wait 5");
        Assert.Equal(3, Count("ThunderMan-SuperVillian(Clone)"));

        Play("wait 10");
        Assert.Equal(2, Count("EnemyRobot(Clone)"));
    }

    [Fact]
    public void SwitchWeaponButtonGoesToTheLaser()
    {
        StartLevel(3);
        Play("press SwitchWeapon", "wait 1");

        Assert.False(Robot.arrWeapons[0].activeSelf);
        Assert.True(Robot.arrWeapons[1].activeSelf);
        Assert.Equal("LaserGun", Refs.weaponChangeBtn.overrideSprite.name);
    }

    [Fact]
    public void RobotTurnsIntoTheCarAndBack()
    {
        StartLevel(3);
        Play("press TransToCar", "wait 2");

        Assert.True(Refs.isTransformed);
        Assert.True(Refs.roboCar.activeSelf);
        Assert.False(Refs.player.gameObject.activeSelf);
        Assert.Equal(1, Refs.carControlles.alpha);

        Play("place PoliceCar 6 0 9", "press TransToRobo", "wait 2");

        Assert.False(Refs.isTransformed);
        Assert.False(Refs.roboCar.activeSelf);
        Assert.True(Refs.player.gameObject.activeSelf);
        // The precision argument rounds to one decimal place, so z must round to 9.0, the z at
        // which the police car was placed.
        Assert.Equal(9, Refs.player.position.z, 1);
        Assert.Equal(1, Refs.roboControlles.alpha);
    }

    [Fact]
    public void CarDrivesIntoTrafficPeopleExplodersAndEnemies()
    {
        StartLevel(3);
        Play("press TransToCar", "wait 2");
        Vector3 car = Refs.roboCar.transform.position;

        // Obstacles go in the car's lane: traffic 6 units ahead, a human and a barrel 0.5 to
        // either side at 9 ahead, and an enemy robot at 12 ahead. The stick then drives forward
        // for 2 s.
        Play($"place TrafficCar {car.x} 0 {car.z + 6}", $"place Human {car.x + 0.5f} 0 {car.z + 9}", $"place ExploderBarrel {car.x - 0.5f} 0 {car.z + 9}",
            $"place EnemyRobot(Clone) {car.x} 0 {car.z + 12}", "stick 0 1", "wait 2");

        Transform driven = Refs.roboCar.transform;
        // The car must end more than 15 units past its start, with its camera 6 behind it and 2
        // above it to within 0.05.
        Assert.True(driven.position.z > car.z + 15, "car at " + driven.position);
        AssertNear(driven.position - driven.forward * 6 + Vector3.up * 2, Refs.roboCarCam.transform.position);
        Assert.Equal(50, Find("TrafficCar").GetComponent<TrafficHealthManager>().health);
        Assert.Null(Find("Human"));
        Assert.True(Find("HumanRagdoll").activeSelf);
        Assert.Null(Find("ExploderBarrel"));
        Assert.Equal(0, Find("EnemyRobot(Clone)").GetComponent<EnemyHealthManager>().health);
    }

    [Fact]
    public void EnemyShootsTheRobotDownToTheLevelFailedScreen()
    {
        StartLevel(3);
        Play("place ThunderMan-SuperVillian 6 0 3", "wait 1");
        // One second near the placed ThunderMan lowers the health bar. Twenty more seconds kill
        // the robot, open LevelFail and stop time.
        Assert.True(Refs.playerHealthBar.GetComponent<Image>().fillAmount < 1);

        Play("wait 20");

        Assert.True(Refs.isPlayerDead);
        Assert.True(ScreenOpen("LevelFail"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void WreckingTheCarReachesTheXpTargetAndCompletesTheLevel()
    {
        StartLevel(0);
        WaitForTrafficInFront();
        // Holding fire for 2 s wrecks the car for 10 XP. After 2.5 s more, LevelComplete is open,
        // the unlock count is 2 and time is stopped.
        Play("touch 1700 200", "wait 2", "release");
        Assert.Equal("10", Refs.txtCurrentXp.text);

        Play("wait 2.5");

        Assert.True(ScreenOpen("LevelComplete"));
        Assert.Equal(2, UserPrefs.unlockLevelsArrays[0]);
        Assert.Equal(0, Time.timeScale);
    }

    void CompleteLevel(int level)
    {
        StartLevel(level);
        // The XP is given directly instead of earned by play. Every caller then needs the
        // LevelComplete screen open 2.5 s later.
        SingeltonBase<PlayerXpManager>.Instance.UpdatePlayerXp(1000);
        Play("wait 2.5");
        Assert.True(ScreenOpen("LevelComplete"));
    }

    [Fact]
    public void LevelCompleteButtons()
    {
        // Each block completes the level again, so every button starts from a new LevelComplete
        // screen. Close resumes time, Retry keeps level 4, Next moves to level 5 and its start at
        // x 10, and Home loads Plugins in the main-menu state.
        CompleteLevel(4);
        Play("click btn_Close");
        Assert.Equal(1, Time.timeScale);

        CompleteLevel(4);
        Play("click btn_Retry", "wait 1.5");
        Assert.Equal(4, UserPrefs.currentLevel);
        Assert.False(ScreenOpen("LevelComplete"));

        CompleteLevel(4);
        Play("click btn_Next", "wait 0.1");
        Assert.Equal(5, UserPrefs.currentLevel);
        AssertNear(new Vector3(10, 0, 0), Refs.player.position);
        Assert.Equal(1, Time.timeScale);

        CompleteLevel(5);
        Play("click btn_Home");
        Assert.Equal("Plugins", EngineLoop.LoadedSceneName);
        Assert.Equal(GameManager.GameState.MAINMENU, SingeltonBase<GameManager>.Instance.currentGameState);
        Assert.NotNull(Find("MainMenu(Clone)"));
    }

    void FailLevel(int level)
    {
        StartLevel(level);
        // RoboHealthManager(100) is called directly, with no enemy present. The fail screen must
        // be open 2.5 s later.
        Refs.RoboHealthManager(100);
        Play("wait 2.5");
        Assert.True(ScreenOpen("LevelFail"));
    }

    [Fact]
    public void LevelFailedButtons()
    {
        FailLevel(2);
        Play("click btn_Close");
        Assert.Equal(1, Time.timeScale);
        Assert.False(ScreenOpen("LevelFail"));

        FailLevel(2);
        Play("click btn_Retry", "wait 1.5");
        Assert.Equal(2, UserPrefs.currentLevel);
        Assert.Equal(GameManager.GameState.GAMEPLAY, SingeltonBase<GameManager>.Instance.currentGameState);
        Assert.False(ScreenOpen("LevelFail"));
        Assert.False(Refs.isPlayerDead);

        // Skip on a failed level 0 moves the current level to 1.
        FailLevel(0);
        Play("click btn_Skip", "wait 0.1");
        Assert.Equal(1, UserPrefs.currentLevel);
        Assert.False(ScreenOpen("LevelFail"));

        FailLevel(1);
        Play("click btn_Home", "wait 0.1");
        Assert.Equal("Plugins", EngineLoop.LoadedSceneName);
        Assert.Equal(GameManager.GameState.MAINMENU, SingeltonBase<GameManager>.Instance.currentGameState);
    }

    [Fact]
    public void PauseScreenButtons()
    {
        StartLevel(3);
        Play("click pause");
        Assert.True(Refs.isGamePaused);
        Assert.Equal(0, Time.timeScale);

        Play("click btn_Resume");
        Assert.False(Refs.isGamePaused);
        Assert.Equal(1, Time.timeScale);
        Assert.False(ScreenOpen("LevelExit"));

        // Restart after a second of walking puts the robot back at level 3's start (6, 0, 0) with
        // time running.
        Play("stick 0 1", "wait 1", "stick 0 0", "click pause", "click btn_Restart");
        AssertNear(new Vector3(6, 0, 0), Refs.player.position);
        Assert.Equal(1, Time.timeScale);

        Play("click pause", "click btn_Home");
        // Home from the pause screen loads MenuScene, while Home on the end screens loads Plugins.
        Assert.Equal("MenuScene", EngineLoop.LoadedSceneName);
        Assert.Equal(GameManager.GameState.MAINMENU, SingeltonBase<GameManager>.Instance.currentGameState);

        StartLevel(3);
        Play("click pause");
        // The same Resume and Restart handlers are called directly on LevelExitListener instead of
        // through click, with a wait before each check.
        Find("btn_Resume").GetComponent<LevelExitListener>().OnResumeClick();
        Play("wait 0.1");
        Assert.False(ScreenOpen("LevelExit"));

        Play("stick 0 1", "wait 1", "stick 0 0", "click pause");
        Find("btn_Restart").GetComponent<LevelExitListener>().OnRestartClick();
        Play("wait 1.5");
        AssertNear(new Vector3(6, 0, 0), Refs.player.position);
    }

    static TutorialManager.TutorialState Step => Refs._tutorialManager.currentTutorialState;

    [Fact]
    public void TutorialLevelZeroWalkThenShoot()
    {
        // With the tutorial unfinished, level 0 opens at the joystick step with the shooting stick
        // hidden. A short stick move followed by 0.6 s advances it to the shooting step and
        // enables shooting.
        StartLevel(0, false);
        Assert.Equal(TutorialManager.TutorialState.JOYSTICK_TUTORIAL, Step);
        Assert.True(Refs._tutorialManager.JoystickPopup.activeSelf);
        Assert.False(Refs.shootingJoystick.activeSelf);

        Play("stick 1 0", "wait 0.1", "stick 0 0", "wait 0.6");
        Assert.Equal(TutorialManager.TutorialState.Shooting_Joystick_TUTORIAL, Step);
        Assert.True(Refs.shootingJoystick.activeSelf);
        Assert.False(Robot.disableShoot);

        Play("touch 1700 200", "wait 0.1", "release");
        Assert.Equal(TutorialManager.TutorialState.NONE, Step);
        Assert.False(Refs._tutorialManager.ShootingJoystickPopup.activeSelf);
    }

    [Fact]
    public void TutorialLevelOneSwipeSwitchThenShoot()
    {
        // Level 1 goes through the swipe, switch-weapon and shooting steps, and the movement stick
        // is hidden during the swipe.
        StartLevel(1, false);
        Assert.Equal(TutorialManager.TutorialState.Swipe_Tutorial, Step);
        Assert.False(Refs.moveMentJoyStick.gameObject.activeSelf);

        Play("swipe 1 0", "wait 0.1", "swipe 0 0");
        Assert.Equal(TutorialManager.TutorialState.Switch_Weapon_TUTORIAL, Step);

        Play("press SwitchWeapon", "wait 1");
        Assert.Equal(TutorialManager.TutorialState.Shooting_Joystick_TUTORIAL, Step);
        Assert.False(Refs._tutorialManager.SwitchWeaponButton.activeSelf);
        Assert.True(Refs.shootingJoystick.activeSelf);
    }

    [Fact]
    public void TutorialLevelTwoTransformEndsTheTutorial()
    {
        // Level 2's step is the transform. Doing it ends the tutorial, saves isTutorialFinished
        // and shows the jump attack button.
        StartLevel(2, false);
        Assert.Equal(TutorialManager.TutorialState.TRANSFORM, Step);

        Play("press TransToCar", "wait 2");

        Assert.Equal(TutorialManager.TutorialState.NONE, Step);
        Assert.True(UserPrefs.isTutorialFinished);
        Assert.False(Refs.btnCarToRobotTransform.activeSelf);
        Assert.True(Refs._tutorialManager.JumpAttackButton.activeSelf);
    }

    [Fact]
    public void TrafficCarFollowsItsPathAndIsWrecked()
    {
        StartLevel(3);
        Play("wait 2");
        GameObject car = Find("TrafficCar");
        // Precision 0 rounds to whole units, so after 2 s on its path the car's z must round to
        // 30.
        Assert.Equal(30, car.transform.position.z, 0);

        // From this direct damage: by 2 s the AI has stopped and 10 XP is earned, by 4.5 s there
        // is one explosion, and by 12.5 s the car is removed.
        car.GetComponent<TrafficHealthManager>().GetDamage(100);
        Play("wait 2");
        Assert.False(car.GetComponent<TrafficAI>().active);
        Assert.Equal("10", Refs.txtCurrentXp.text);

        Play("wait 2.5");
        Assert.Equal(1, Count("Explosion(Clone)"));
        Play("wait 8");
        Assert.Null(Find("TrafficCar"));
    }

    [Fact]
    public void PoliceCarStopsNearTheRobotAndLetsItsOfficerOut()
    {
        StartLevel(3);
        Transform policeCar = Find("PoliceCarWithEnemy(Clone)").transform;

        Play("wait 12");

        // Within 12 s the police car stops within 12 units of the robot, and its officer is active
        // and no longer parented to it.
        Assert.True(Vector3.Distance(policeCar.position, Refs.player.position) < 12);
        GameObject officer = Find("PoliceMan");
        Assert.True(officer.activeSelf);
        Assert.Null(officer.transform.parent);

        Vector3 letOut = officer.transform.position;
        // With the robot moved to (6, 0, -30), two seconds must bring the officer at least 3 units
        // closer to it than the point where the officer got out.
        Play("place Robot 6 0 -30", "wait 2");
        Assert.True(Vector3.Distance(officer.transform.position, Refs.player.position) < Vector3.Distance(letOut, Refs.player.position) - 3);

        // Standing 5 units behind the officer along z makes the officer shoot and stop running.
        Play("place Robot " + officer.transform.position.x + " 0 " + (officer.transform.position.z - 5), "wait 0.1");
        Assert.True(officer.GetComponent<Animator>().GetBool("shoot"));
        Assert.False(officer.GetComponent<Animator>().GetBool("isRun"));
    }

    [Fact]
    public void MissileWrecksTheCarItHits()
    {
        StartLevel(0);
        // Two switch presses, a second apart, move on from the laser to the next weapon before the
        // shot. The hit must bring the car to 0 health.
        Play("press SwitchWeapon", "wait 1", "press SwitchWeapon", "wait 1");
        WaitForTrafficInFront();
        Play("touch 1700 200", "wait 0.6", "release", "wait 0.2");

        Assert.Equal(0, Find("TrafficCar").GetComponent<TrafficHealthManager>().health);
    }

    [Fact]
    public void SilhouetteShowsWhatToFind()
    {
        StartLevel(0);
        Play("place carSilhoutte 0 0 0", "wait 0.1");

        Text label = Find("DecorateHomePopup(Clone)").transform.Find("Panel/lbl_congratulations").GetComponent<Text>();
        Assert.Equal("Find \nCar\n in the \nworld to unlock", label.text);
    }

    [Fact]
    public void MenuButtonsGiveTheRewards()
    {
        AdNetwork.rewardedAdReady = true;
        Play("load MenuScene", "click btn_CoinsAd");
        Assert.Equal(200, UserPrefs.totalCoins);

        // Unlocking level 2 with coins spends all 200 coins earned from the ad and opens the level
        // selection menu once.
        Play("click btn_UnlockLevelCoins");
        Assert.Equal(2, UserPrefs.unlockLevelsArrays[0]);
        Assert.Equal(0, UserPrefs.totalCoins);
        Assert.Equal(1, Count("LevelSelectionMenu(Clone)"));

        // The ad unlock raises the count to 3 and closes the locked-level popup. The player unlock
        // stores PlayerUnlocked1 as 1.
        Play("click btn_UnlockLevelAd", "click btn_UnlockPlayerAd");
        Assert.Equal(3, UserPrefs.unlockLevelsArrays[0]);
        Assert.Null(Find("LockedLevelPopup(Clone)"));
        Assert.Equal(1, PlayerPrefs.GetInt("PlayerUnlocked1"));
    }

    [Fact]
    public void SavedProgressIsReadBackAfterARestart()
    {
        Play("pref unlockLevelsArrays[0] 7", "pref totalCoins 350");
        CompleteLevel(6);

        // Unlike the constructor, this restart keeps the prefs file, so the checks below see the
        // progress saved before the restart.
        EngineLoop.Reset();
        UserPrefs.Load();
        Scenes.Register();
        Play("load Gameplay");

        // Completing level 6 raised the unlock count from 7 to 8 without spending coins. The
        // current level stays 6, so the game reopens at x 12.
        Assert.Equal(8, UserPrefs.unlockLevelsArrays[0]);
        Assert.Equal(350, UserPrefs.totalCoins);
        Assert.True(UserPrefs.isTutorialFinished);
        AssertNear(new Vector3(12, 0, 0), Refs.player.position);
    }

    [Fact]
    public void MusicAndSoundSettingsMuteTheirSources()
    {
        // Source 1 is the music, playing but muted. Source 0 and the effect source carry sound.
        Play("pref isMusic False", "pref isSound False");
        StartLevel(3);
        SoundManager sounds = SingeltonBase<SoundManager>.Instance;
        AudioSource[] newSources = SingletonForScripts<SoundManagerNew>.Instance.GetComponents<AudioSource>();
        Assert.True(newSources[1].isPlaying && newSources[1].mute);
        Assert.True(newSources[0].mute && sounds.effectSource.mute);

        // Sound turned on while paused shows after Resume: only the sound sources are unmuted.
        Play("click pause", "pref isSound True", "click btn_Resume");
        Assert.False(newSources[0].mute || sounds.effectSource.mute);
        Assert.True(newSources[1].mute);

        Play("click pause", "click btn_Home");
        Assert.Equal("mainMenuMusic", newSources[1].clip.name);
    }
}
