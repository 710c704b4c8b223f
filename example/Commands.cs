/*
 * Turns one typed line into an action on the running game. Run drops anything after a '#', splits
 * the rest on spaces and tabs, and dispatches on the first word to static helpers. Those helpers
 * set prefs, feed stick or swipe axes, press and release touches, click UI buttons, move objects
 * or step the engine loop. A badly formed line or a missing object is reported as one line on the
 * given writer, and the session goes on. The screen command writes a multi-line snapshot of scene,
 * prefs, HUD and open menus to the same writer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The typed commands that play the game: each stands for a touch, a stick, a button or a wait.
/// </summary>
public class Commands
{
    /// <summary>
    /// Receives every reply, both error lines and the screen report; commands that succeed write
    /// nothing here.
    /// </summary>
    readonly TextWriter output;

    public Commands(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Example: "touch 100 200 # tap" keeps "touch 100 200", so the words are touch, 100 and 200,
    /// and finger 0 is pressed at (100, 200). A blank or comment-only line gives no words and
    /// returns quietly.
    /// </summary>
    public void Run(string line)
    {
        int comment = line.IndexOf('#');
        string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        // A missing argument surfaces as IndexOutOfRangeException on words and an unparsable
        // number as FormatException; these and ArgumentException are reported as "cannot read"
        // with the trimmed line. MissingException prints its own message, and any other exception
        // reaches the caller.
        try
        {
            switch (words[0])
            {
                case "pref":
                    Pref(words[1], words[2]);
                    break;
                case "load":
                    EngineLoop.LoadScene(words[1]);
                    // One frame is run right after loading, so the next command meets a scene that
                    // has already updated once.
                    EngineLoop.RunFrame();
                    break;
                case "wait":
                    EngineLoop.RunFor(Number(words[1]));
                    break;
                case "stick":
                    // Each axis is clamped to [-1, 1], so "stick 3 -0.5" becomes (1, -0.5).
                    Stick(Mathf.Clamp(Number(words[1]), -1, 1), Mathf.Clamp(Number(words[2]), -1, 1));
                    break;
                case "swipe":
                    // Unlike stick, the swipe values go to the shooting axes unclamped.
                    ETCInput.SetAxis("ShootingH", Number(words[1]));
                    ETCInput.SetAxis("ShootingV", Number(words[2]));
                    break;
                case "touch":
                    // The optional fourth word picks the finger id; it is parsed as a float and
                    // truncated, so "2.7" means finger 2.
                    EngineLoop.PressTouch(words.Length > 3 ? (int)Number(words[3]) : 0, new Vector2(Number(words[1]), Number(words[2])));
                    break;
                case "release":
                    EngineLoop.ReleaseTouch(words.Length > 1 ? (int)Number(words[1]) : 0);
                    break;
                case "press":
                case "click":
                    Click(words[1]);
                    break;
                case "place":
                    // Sets the world position of the object that Find resolves, including a
                    // "(Clone)" copy.
                    Find(words[1]).transform.position = new Vector3(Number(words[2]), Number(words[3]), Number(words[4]));
                    break;
                case "screen":
                    Screen();
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            output.WriteLine("cannot read: " + line.Trim());
        }
        catch (MissingException e)
        {
            output.WriteLine(e.Message);
        }
    }

    /// <summary>
    /// Parses with the invariant culture, so "0.5" reads the same whatever the machine's locale is.
    /// </summary>
    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// An indexed name such as "unlockLevelsArrays[3]" writes one element: Substring(19) skips the
    /// 19-character prefix to leave "3]", and TrimEnd drops the bracket. Any other name must be a
    /// public, non-array field of UserPrefs, and the text is converted to that field's type. Every
    /// write is followed by UserPrefs.Save.
    /// </summary>
    static void Pref(string name, string value)
    {
        if (name.StartsWith("unlockLevelsArrays["))
        {
            UserPrefs.unlockLevelsArrays[int.Parse(name.Substring(19).TrimEnd(']'))] = int.Parse(value);
        }
        else
        {
            var field = typeof(UserPrefs).GetField(name);
            if (field == null || field.FieldType.IsArray)
            {
                throw new MissingException("no such pref: " + name);
            }
            field.SetValue(null, Convert.ChangeType(value, field.FieldType, CultureInfo.InvariantCulture));
        }
        UserPrefs.Save();
    }

    // While the car controls are shown the stick steers and drives the car; otherwise it moves the
    // movement joystick, if one is shown.
    static void Stick(float x, float y)
    {
        // carControlles is the CanvasGroup that the gameplay scene builds non-interactable, so the
        // stick reaches the car only after something turns that group on.
        References references = SingletonForScripts<References>.Instance;
        if (references && references.carControlles.interactable)
        {
            RCC_CarControllerV3.steerInput = x;
            RCC_CarControllerV3.throttleInput = y;
            return;
        }
        // The car inputs are zeroed before the joystick moves, so a value left over from driving
        // stops steering once the robot's controls are back.
        RCC_CarControllerV3.steerInput = 0;
        RCC_CarControllerV3.throttleInput = 0;
        // If there are several joysticks, the first one found is used.
        EasyMobileJoystick joystick = UnityEngine.Object.FindObjectsOfType<EasyMobileJoystick>().FirstOrDefault();
        if (!joystick)
        {
            throw new MissingException("no movement control shown");
        }
        joystick.position = new Vector2(x, y);
    }

    // A button can be used when it is active and no CanvasGroup above it has turned it off.
    static void Click(string name)
    {
        // A frame is run first so buttons shown or hidden by the previous command have settled
        // before the lookup; another runs after the click so its effects show before the next
        // command.
        EngineLoop.RunFrame();
        // Button names repeat across menus, such as btn_Home and btn_Close, and the last match in
        // the search result is taken.
        Button button = UnityEngine.Object.FindObjectsOfType<Button>().LastOrDefault(b => b.name == name);
        if (!button)
        {
            throw new MissingException("no active button " + name);
        }
        if (!button.IsInteractable())
        {
            throw new MissingException("button " + name + " is hidden");
        }
        // An exception from a click handler is only logged, so the following frame still runs and
        // the script continues.
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        EngineLoop.RunFrame();
    }

    static GameObject Find(string name)
    {
        // Instantiated copies carry the "(Clone)" suffix, so either the plain name or the cloned
        // name will match.
        GameObject go = GameObject.Find(name) ?? GameObject.Find(name + "(Clone)");
        if (!go)
        {
            throw new MissingException("no object " + name);
        }
        return go;
    }

    /// <summary>
    /// The block that reads the References fields is skipped when no References instance exists, as
    /// in the menu scene.
    /// </summary>
    void Screen()
    {
        References references = SingletonForScripts<References>.Instance;
        output.WriteLine("scene: " + EngineLoop.LoadedSceneName);
        output.WriteLine("level: " + UserPrefs.currentLevel + " episode: " + UserPrefs.currentEpisode);
        output.WriteLine("coins: " + UserPrefs.totalCoins + " unlocked: " + string.Join(",", UserPrefs.unlockLevelsArrays)
            + " episodes: " + string.Join(",", UserPrefs.episodeUnlockArray.Select(b => b ? 1 : 0)));
        output.WriteLine("sound: " + UserPrefs.isSound + " music: " + UserPrefs.isMusic);
        output.WriteLine("game state: " + SingeltonBase<GameManager>.Instance.GetCurrentGameState() + " time scale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
        if (references)
        {
            output.WriteLine("health: " + Fill(references.playerHealthBar));
            output.WriteLine("xp: " + references.txtCurrentXp.text + "/" + references.txtTargetXp.text + " fill " + Fill(references.playerXpPoints));
            output.WriteLine("points: " + references._eventHandlerHUD.preyCountText.text + " popup: " + references._pointsmanager.points_text.text);
            TutorialManager tutorial = references._tutorialManager;
            if (tutorial)
            {
                // The popups listed are only the direct children of the tutorial object, not
                // deeper descendants.
                output.WriteLine("tutorial: " + (UserPrefs.isTutorialFinished ? "finished" : "step " + tutorial.currentTutorialState)
                    + " popups: " + string.Join(" ", tutorial.GetComponentsInChildren<Transform>().Where(t => t.parent == tutorial.transform).Select(t => t.name)));
            }
            // Only HUD buttons that report IsInteractable are listed, so controls inside a
            // switched-off CanvasGroup drop out.
            output.WriteLine("controls: " + string.Join(" ", references.hud.GetComponentsInChildren<Button>()
                .Where(b => b.IsInteractable()).Select(b => b.name)));
            output.WriteLine("player: " + references.player.name + " at " + references.player.position);
            if (references._playerControllerModified)
            {
                // The weapon reported is the first element of arrWeapons whose GameObject is
                // active.
                GameObject weapon = references._playerControllerModified.arrWeapons.FirstOrDefault(w => w.activeSelf);
                output.WriteLine("weapon: " + (weapon ? weapon.name : "none") + " form: " + (references.isTransformed ? "car at " + references.roboCar.transform.position : "robot"));
            }
            output.WriteLine("paused: " + references.isGamePaused + " level ended: " + references.isLevelEnded);
        }
        // These five screens are found by their tags. MainMenu, VehicleSelectionMenu and
        // DecorateHomePopup are built without a tag, so they are matched by their "(Clone)" name
        // instead.
        string[] screens = { "LevelComplete", "LevelFail", "LevelExit", "LevelSelectionMenu", "PlayerSelectionMenu" };
        output.WriteLine("screens: " + string.Join(" ", screens.Where(tag => GameObject.FindWithTag(tag))
            .Concat(new[] { "MainMenu", "VehicleSelectionMenu", "DecorateHomePopup" }.Where(name => GameObject.Find(name + "(Clone)")))));
    }

    /// <summary>
    /// Prints the Image fill to two decimals; for example, 0.5 prints as "0.50".
    /// </summary>
    static string Fill(GameObject bar)
    {
        return bar.GetComponent<Image>().fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Raised when something a command needs is not in the scene; Run prints only its message.
    /// </summary>
    class MissingException : Exception
    {
        public MissingException(string message) : base(message)
        {
        }
    }
}
