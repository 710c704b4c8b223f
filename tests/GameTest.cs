/*
 * Shared base for the game's xUnit tests. The constructor clears the engine loop, deletes and
 * re-points the prefs file, reloads user prefs, zeroes the shooting axes and car inputs, seeds
 * Random with 1, registers the scenes and builds a Commands interpreter that writes into log.
 * Tests then drive play with text commands through Play, and Dispose clears the state and the file
 * again. Because this state is static, the assembly runs its tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a new player's saved progress and plays the example's scenes frame by frame.
/// </summary>
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// The process id in the file name keeps separate test processes from sharing one prefs file.
    /// </summary>
    protected static readonly string PrefsPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");
    protected readonly StringWriter log = new StringWriter();
    readonly Commands commands;

    protected GameTest()
    {
        EngineLoop.Reset();
        File.Delete(PrefsPath);
        EngineLoop.PlayerPrefsPath = PrefsPath;
        EngineLoop.LogHandler = line => log.WriteLine(line);
        UserPrefs.Load();
        ETCInput.SetAxis("ShootingH", 0);
        ETCInput.SetAxis("ShootingV", 0);
        RCC_CarControllerV3.throttleInput = 0;
        RCC_CarControllerV3.steerInput = 0;
        UnityEngine.Random.InitState(1);
        Scenes.Register();
        commands = new Commands(log);
    }

    public void Dispose()
    {
        // Tests may set the rewarded-ad flag, so it is cleared here to keep it from reaching the
        // next test.
        AdNetwork.rewardedAdReady = false;
        EngineLoop.Reset();
        File.Delete(PrefsPath);
    }

    protected void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            commands.Run(line);
        }
    }

    protected void StartLevel(int level, bool tutorialFinished = true)
    {
        Play("pref currentLevel " + level, "pref isTutorialFinished " + tutorialFinished, "load Gameplay");
    }

    protected static References Refs => SingletonForScripts<References>.Instance;

    protected static PlayerControllerModified Robot => Refs._playerControllerModified;

    protected static GameObject Find(string name) => GameObject.Find(name);

    protected static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);

    protected static bool ScreenOpen(string tag) => GameObject.FindWithTag(tag) != null;

    // The traffic car drives toward the level 0 start and stops in front of the robot.
    protected void WaitForTrafficInFront()
    {
        Play("place TrafficCar 0 0 10", "wait 1");
    }

    protected static void AssertNear(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.05f, "expected " + expected + ", was " + actual);
    }

    /// <summary>
    /// A second Commands writes the screen dump to its own writer, so the dump is returned instead
    /// of being mixed into log.
    /// </summary>
    protected string Screen()
    {
        StringWriter output = new StringWriter();
        new Commands(output).Run("screen");
        return output.ToString();
    }
}
