/*
 * Drives whole levels and scenes through the shared GameTest helpers: StartLevel, Play script
 * commands such as wait, press, touch and click, then Find, Count and ScreenOpen. The tests then
 * check game rules through the public fields and singletons of the managers. Each test sets its
 * own preconditions first, such as saved prefs, coins or a waypoint index, and only then starts
 * the level, because the level reads them when it starts. Timed waits sit just before or just
 * after a delay, so the assertions fix when an effect happens and not only whether it does.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches that the game's features rest on.
/// </summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Each case gives a level and the points a "human" is worth there, so a change to the tier
    /// boundaries shows up as a failing pair.
    /// </summary>
    [Theory]
    [InlineData(5, 8)]
    [InlineData(6, 10)]
    [InlineData(23, 30)]
    public void PointsTierFollowsTheLevel(int level, int humanPoints)
    {
        StartLevel(level);
        Assert.Equal(humanPoints, Refs._pointsmanager.GetScoreNameBased("human"));
    }

    [Fact]
    public void PointsPopupShowsWhatIsLeftAtTheTargetThenThePreviousTotal()
    {
        // The HUD ends at "32/20", four updates against a target of 20. The third popup, "+4", is
        // 20 minus the 16 reached by two earlier updates. The fourth popup, "+24", repeats the
        // total held before that update.
        StartLevel(0);
        PointsManager points = Refs._pointsmanager;
        points.updateScore("human");
        points.updateScore("human");
        Assert.Equal("+8", points.points_text.text);

        points.updateScore("human");
        Assert.Equal("+4", points.points_text.text);

        points.updateScore("human");
        Assert.Equal("+24", points.points_text.text);

        // After two seconds the popup text is cleared, and only the HUD counter keeps the total.
        Play("wait 2");
        Assert.Equal("", points.points_text.text);
        Assert.Equal("32/20", Refs._eventHandlerHUD.preyCountText.text);
    }

    /// <summary>
    /// The targets are compared as shown text, not as numbers.
    /// </summary>
    [Theory]
    [InlineData(2, "30")]
    [InlineData(3, "60")]
    public void XpTargetFollowsTheLevel(int level, string target)
    {
        StartLevel(level);
        Assert.Equal(target, Refs.txtTargetXp.text);
    }

    [Fact]
    public void XpIsCappedAtTheTarget()
    {
        // The level 0 target is 10, so 25 XP shows "10" and fills the bar to exactly 1 instead of
        // overflowing.
        StartLevel(0);
        SingeltonBase<PlayerXpManager>.Instance.UpdatePlayerXp(25);

        Assert.Equal("10", Refs.txtCurrentXp.text);
        Assert.Equal(1, Refs.playerXpPoints.GetComponent<Image>().fillAmount);
    }

    /// <summary>
    /// Each expected count adds one to the spawned number, because one enemy of each kind is
    /// already counted besides those spawned.
    /// </summary>
    [Theory]
    [InlineData(7, 2, 2)]
    [InlineData(10, 3, 3)]
    public void EnemyCountsFollowTheLevel(int level, int gangsters, int robots)
    {
        StartLevel(level);
        Refs.InitSpawn();
        // The extra 0.1 second past 15 leaves time for the spawn that the counts depend on.
        Play("wait 15.1");

        Assert.Equal(1 + gangsters, Count("ThunderMan-SuperVillian(Clone)"));
        Assert.Equal(1 + robots, Count("EnemyRobot(Clone)"));
    }

    [Fact]
    public void TutorialLevelsSpawnNoEnemies()
    {
        // Only the single enemy already counted remains, so no wave was added.
        StartLevel(1, false);
        Refs.InitSpawn();
        Play("wait 15.1");

        Assert.Equal(1, Count("ThunderMan-SuperVillian(Clone)"));
    }

    [Fact]
    public void HealthIsClampedAndDeathHappensOnce()
    {
        StartLevel(3);
        Image bar = Refs.playerHealthBar.GetComponent<Image>();
        // 30 damage leaves 0.7 of the bar, so full health here is 100. Negative damage heals, but
        // the fill stops at 1.
        Refs.RoboHealthManager(30);
        Assert.Equal(0.7f, bar.fillAmount, 3);

        Refs.RoboHealthManager(-50);
        Assert.Equal(1, bar.fillAmount);

        // 150 takes health below zero. The fill is clamped at 0, and the further hit of 10 must
        // not trigger a second death.
        Refs.RoboHealthManager(150);
        Refs.RoboHealthManager(10);
        Assert.Equal(0, bar.fillAmount);
        Assert.True(Refs.isPlayerDead);
        Assert.True(Robot.isBusy);

        Play("wait 3");
        // Exactly one fail screen after three seconds proves that death ran only once.
        Assert.Equal(1, Count("LevelFail(Clone)"));
    }

    [Fact]
    public void CarDiesInTheCarForm()
    {
        StartLevel(3);
        // The two-second wait lets the transformation into the car finish before the fatal damage.
        Play("press TransToCar", "wait 2");
        Refs.RoboHealthManager(200);

        // Every material on the car mesh is switched to the one named "Black", not just the first.
        Assert.All(Refs.roboCar.GetComponent<BackToRobo>().carMesh.materials, m => Assert.Equal("Black", m.name));
        Play("wait 3");
        Assert.True(ScreenOpen("LevelFail"));
    }

    [Fact]
    public void EachRespawnKeyBringsItsOwnPrefab()
    {
        // Both respawn requests are made at the same moment, so each key must bring back its own
        // prefab and not the other's.
        StartLevel(3);
        Refs.ReInstantiateNpc("CarRobo(Clone)");
        Refs.ReInstantiateNpc("Robot-4(Clone)");
        // Nothing has appeared at 9.9 seconds and both are back at 10.1, which fixes the respawn
        // delay between them.
        Play("wait 9.9");
        Assert.Equal(0, Count("CarRobo(Clone)"));

        Play("wait 0.2");
        Assert.Equal(1, Count("CarRobo(Clone)"));
        Assert.Equal(1, Count("Robot-4(Clone)"));
    }

    [Fact]
    public void EnemyDiesOnceDropsItsGunGivesXpAndRespawns()
    {
        StartLevel(3);
        GameObject shooter = Find("ThunderMan-SuperVillian(Clone)");
        EnemyHealthManager health = shooter.GetComponent<EnemyHealthManager>();
        // One hit of 60 gives no XP, so the enemy survives it. The third hit kills, and only the
        // kill pays out 20 XP.
        health.GotHit(60);
        Assert.Equal("0", Refs.txtCurrentXp.text);

        health.GotHit(60);
        health.GotHit(60);
        Assert.Equal("20", Refs.txtCurrentXp.text);
        Assert.Null(shooter.transform.Find("Gun"));
        Assert.True(shooter.GetComponent<Animator>().GetBool("Die"));

        // After 10.1 seconds exactly one shooter of this kind exists again.
        Play("wait 10.1");
        Assert.Equal(1, Count("ThunderMan-SuperVillian(Clone)"));
    }

    [Fact]
    public void ReplayingAnOlderLevelUnlocksNothing()
    {
        // The unlocked level is already 5, so finishing level 2 must not lower or raise it.
        Play("pref unlockLevelsArrays[0] 5");
        StartLevel(2);
        SingeltonBase<PlayerXpManager>.Instance.UpdatePlayerXp(100);
        Play("wait 2.5");

        Assert.Equal(5, UserPrefs.unlockLevelsArrays[0]);
    }

    [Fact]
    public void LastLevelHidesNextAndMovesHomeAndRetry()
    {
        // Level 23 is the last one here. With 24 already unlocked, completing it must not move the
        // unlock any further.
        Play("pref unlockLevelsArrays[0] 24");
        StartLevel(23);
        SingeltonBase<PlayerXpManager>.Instance.UpdatePlayerXp(1000);
        Play("wait 2.5");

        LevelCompleteListener screen = Object.FindObjectOfType<LevelCompleteListener>();
        Assert.False(screen.btnNext.gameObject.activeSelf);
        // With Next hidden, Home is moved to (-163, 55) to take its place.
        Assert.Equal(new Vector2(-163f, 55f), screen.btn_Home.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(24, UserPrefs.unlockLevelsArrays[0]);
    }

    [Fact]
    public void NextAfterLevelThreeEndsTheTutorial()
    {
        // The false flag leaves the tutorial unfinished, so finishing level 3 and pressing Next
        // flips the flag and moves on to level 4.
        StartLevel(3, false);
        SingeltonBase<PlayerXpManager>.Instance.UpdatePlayerXp(100);
        Play("wait 2.5", "click btn_Next");

        Assert.True(UserPrefs.isTutorialFinished);
        Assert.Equal(4, UserPrefs.currentLevel);
    }

    /// <summary>
    /// 300 coins cover the 200 that a skip costs, and 100 do not. In both cases the current level
    /// stays at 5 and the fail screen closes.
    /// </summary>
    [Theory]
    [InlineData(300, GameManager.GameState.LEVELSKIP)]
    [InlineData(100, GameManager.GameState.OUTOFCOINS)]
    public void SkippingALockedLevelNeeds200Coins(int coins, GameManager.GameState state)
    {
        Play("pref totalCoins " + coins);
        StartLevel(5);
        // 100 damage kills the player, which opens the fail screen that offers the Skip button.
        Refs.RoboHealthManager(100);
        Play("wait 2.5", "click btn_Skip");

        Assert.Equal(state, SingeltonBase<GameManager>.Instance.currentGameState);
        Assert.Equal(5, UserPrefs.currentLevel);
        Assert.False(ScreenOpen("LevelFail"));
        Play("click btn_Retry");
        // Retry must be gone once the fail screen closes, and the test harness logs that the click
        // found no active button.
        Assert.Contains("no active button btn_Retry", log.ToString());
    }

    [Theory]
    [InlineData(false, GameManager.GameState.LEVELSKIP, "Gameplay")]
    [InlineData(true, GameManager.GameState.MAINMENU, "MenuScene")]
    public void SkippingTheLastLevelEndsTheEpisode(bool nextEpisodeUnlocked, GameManager.GameState state, string scene)
    {
        Play("pref unlockLevelsArrays[0] 24");
        // Index 1 of episodeUnlockArray is the next episode. When it is unlocked, skipping the
        // last level returns to the menu scene, and when it is locked, play stays in Gameplay.
        UserPrefs.episodeUnlockArray[1] = nextEpisodeUnlocked;
        StartLevel(23);
        Refs.RoboHealthManager(100);
        Play("wait 2.5", "click btn_Skip", "wait 0.1");

        Assert.Equal(state, SingeltonBase<GameManager>.Instance.currentGameState);
        Assert.Equal(scene, EngineLoop.LoadedSceneName);
        Assert.Equal(23, UserPrefs.currentLevel);
        Assert.DoesNotContain("Exception", log.ToString());
    }

    [Fact]
    public void MenuRewardsNeedCoinsOrAWatchedAd()
    {
        // The test starts with no coins, so unlocking a level with coins reports OUTOFCOINS.
        Play("load MenuScene", "click btn_UnlockLevelCoins");
        Assert.Equal(GameManager.GameState.OUTOFCOINS, SingeltonBase<GameManager>.Instance.currentGameState);

        // No ad was watched, so none of the ad buttons may grant coins, unlock a level or unlock a
        // player. The locked-level popup must stay up.
        Play("click btn_UnlockLevelAd", "click btn_UnlockPlayerAd", "click btn_CoinsAd");
        Assert.Equal(0, UserPrefs.totalCoins);
        Assert.Equal(1, UserPrefs.unlockLevelsArrays[0]);
        Assert.Equal(0, PlayerPrefs.GetInt("PlayerUnlocked1"));
        Assert.NotNull(Find("LockedLevelPopup(Clone)"));
    }

    [Fact]
    public void QuitPopupCancelShowsTheBackgroundAndResumes()
    {
        StartLevel(3);
        // Pausing sets the time scale to 0. Cancel must restore it to 1 as well as close the exit
        // screen and clear the pause flag.
        Play("click quit");
        Assert.True(Find("Background").activeSelf);
        Assert.Equal(0, Time.timeScale);

        Play("click btn_Cancel");
        Assert.Equal(1, Time.timeScale);
        Assert.False(ScreenOpen("LevelExit"));
        Assert.False(Refs.isGamePaused);
    }

    /// <summary>
    /// Only the point (1700, 200) lies in the fire area. Moving left to x 1000 or up to y 600
    /// leaves it.
    /// </summary>
    [Theory]
    [InlineData(1700, 200, true)]
    [InlineData(1000, 200, false)]
    [InlineData(1700, 600, false)]
    public void OnlyTheFireAreaStartsShooting(int x, int y, bool shooting)
    {
        StartLevel(3);
        Play($"touch {x} {y}", "wait 0.1");
        Assert.Equal(shooting, Robot.shootingMode);
    }

    [Fact]
    public void ShootingFollowsItsFingerWhenAnEarlierFingerLifts()
    {
        StartLevel(3);
        // Finger 0 presses first and lifts while finger 1 holds the fire area. The joystick must
        // keep tracking finger 1 at its new position, and only releasing finger 1 ends shooting.
        Play("touch 100 100 0", "touch 1700 200 1", "wait 0.1", "release 0", "wait 0.1", "touch 1750 250 1", "wait 0.1");
        Assert.True(Robot.shootingMode);
        Assert.Equal(new Vector3(1750, 250, 0), Refs.shootingJoystick.transform.position);

        Play("release 1", "wait 0.1");
        Assert.False(Robot.shootingMode);
    }

    [Fact]
    public void WeaponsCycleBackToTheMachineGun()
    {
        StartLevel(3);
        // Three switches bring the selection back to index 0, and the button sprite is reset with
        // it.
        Play("press SwitchWeapon", "wait 1", "press SwitchWeapon", "wait 1", "press SwitchWeapon", "wait 1");

        Assert.True(Robot.arrWeapons[0].activeSelf);
        Assert.False(Robot.arrWeapons[2].activeSelf);
        Assert.Equal("MachineGun", Refs.weaponChangeBtn.overrideSprite.name);
    }

    /// <summary>
    /// Unity reports localEulerAngles from 0 to 360, so the downward clamp of 24.702 degrees reads
    /// as 335.298. The camera height moves by 2.3 in the opposite sign.
    /// </summary>
    [Theory]
    [InlineData(-100, 24.702f, 2.3f)]
    [InlineData(100, 335.298f, -2.3f)]
    public void AimPitchIsClampedAndMapsToTheCameraHeight(float swipe, float pitch, float height)
    {
        StartLevel(3);
        Play("touch 1700 200", $"swipe 0 {swipe}", "wait 0.3", "swipe 0 0");
        Assert.Equal(pitch, Robot.shootingCamPivot.localEulerAngles.x, 2);

        Play("release", "wait 0.2");
        Assert.Equal(height, Refs.sf.height, 2);
    }

    [Fact]
    public void TrafficLoopsItsWaypointsAndStopsForThePlayer()
    {
        StartLevel(0);
        TrafficAI traffic = Find("TrafficCar").GetComponent<TrafficAI>();
        // Starting at index 3 and placing the car at the end of its route makes it wrap to
        // waypoint 0.
        traffic.currentWaypointIndex = 3;
        Play("place TrafficCar 0 0 39.5", "wait 0.05");
        Assert.Equal(0, traffic.currentWaypointIndex);

        // At z 4 the car stops and its rotating part is disabled. Moving it back to z 20 restarts
        // both.
        Play("place TrafficCar 0 0 4", "wait 0.1");
        Assert.False(traffic.active);
        Assert.False(traffic.GetComponentInChildren<RotateBehaviour>().enabled);

        Play("place TrafficCar 0 0 20", "wait 0.1");
        Assert.True(traffic.active);
        Assert.True(traffic.GetComponentInChildren<RotateBehaviour>().enabled);
    }

    [Fact]
    public void MissileBlastDamagesByTag()
    {
        StartLevel(3);
        Play("place TrafficCar 30 0 30", "place Human 32 0 30", "place ExploderBarrel 28 0 30", "place EnemyRobot 30 0 32", "wait 0.05");
        GameObject missile = Object.Instantiate(Robot.arrWeapons[2].GetComponent<WeaponStats>().weaponBullets, new Vector3(30, 1, 25), Quaternion.identity);
        // One blast hits four kinds of target. The traffic car drops to 0 health, the human and
        // the barrel are removed, and the enemy robot keeps 50 health.
        missile.GetComponent<MissileMover>().LaunchMissile(50, 1, 20, 5, Refs.exploder);
        Play("wait 0.5");

        Assert.Equal(0, Find("TrafficCar").GetComponent<TrafficHealthManager>().health);
        Assert.Null(Find("Human"));
        Assert.Null(Find("ExploderBarrel"));
        Assert.Equal(50, Find("EnemyRobot(Clone)").GetComponent<EnemyHealthManager>().health);
    }

    [Fact]
    public void CharacterPlayerAttacksTheCarItWalksInto()
    {
        // Walking into the car makes the player busy and starts the attack.
        Play("pref isTutorialFinished True", "load CharacterGameplay", "place TrafficCar 0 0 3", "stick 0 1", "wait 0.3");
        Assert.True(Refs._playerController.isBusy);
        Assert.True(Variables.isAttack);

        Play("stick 0 0", "wait 1");
        Assert.True(Find("TrafficCar").GetComponent<TrafficHealthManager>().health < 100);
        Assert.False(Refs._playerController.isBusy);

        // The Attack state behaviour sets isBusy on enter and clears it on exit. The test calls it
        // directly with default state info.
        Animator model = Find("MonkeyModel").GetComponent<Animator>();
        new Attack().OnStateEnter(model, default, 0);
        Assert.True(Refs._playerController.isBusy);
        new Attack().OnStateExit(model, default, 0);
        Assert.False(Refs._playerController.isBusy);
    }

    [Fact]
    public void CharacterPlayerFacesAndPushesTheWayItWalks()
    {
        Play("pref isTutorialFinished True", "load CharacterGameplay", "stick 1 0", "wait 3");
        AssertNear(Vector3.right, Refs.player.forward);
        Transform tree = Find("Tree").transform;
        // The tree must be pushed beyond x 12 while staying on the z axis, so the push follows the
        // walking direction.
        Assert.True(tree.position.x > 12 && Mathf.Abs(tree.position.z) < 0.05f, "tree at " + tree.position);
    }

    [Fact]
    public void StickMovesNothingWhileTheTutorialHidesTheJoystick()
    {
        // With the tutorial hiding the joystick, the player must stay at (2, 0, 0), and the input
        // is logged instead of applied.
        StartLevel(1, false);
        Play("stick 0 1", "wait 1");
        AssertNear(new Vector3(2, 0, 0), Refs.player.position);
        Assert.Contains("no movement control shown", log.ToString());
    }

    [Fact]
    public void JumpDuringAWeaponSwitchLetsTheSwitchFinish()
    {
        StartLevel(3);
        // A jump 0.22 seconds into the first switch must not cancel it. The second switch can then
        // only reach index 2 if the first one finished.
        Play("press SwitchWeapon", "wait 0.22", "press Jump", "wait 2", "press SwitchWeapon", "wait 1");
        Assert.True(Robot.arrWeapons[2].activeSelf);
    }

    [Fact]
    public void StompHitsTheTrafficCarOnce()
    {
        StartLevel(3);
        // The car is placed in the landing zone. Health ending at 95 and no lower shows the stomp
        // hit it only once.
        Play("place TrafficCar 6 0 3", "press Jump", "wait 2");
        Assert.Equal(95, Find("TrafficCar").GetComponent<TrafficHealthManager>().health);
    }
}
