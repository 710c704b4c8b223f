/*
 * Shows the prey count, points over the current level's target, once at start and again on each
 * setPreyCount call, and opens the pause panel or quit popup as children of this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventHandlerHUD : MonoBehaviour
{
    public Text preyCountText;

    void Start()
    {
        setPreyCount();
    }

    // Stops every coroutine and invoke running on the HUD before play leaves for the menu.
    public void StopEverything()
    {
        // The true argument takes in inactive children too, so their invokes are cancelled as
        // well.
        foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>(true))
        {
            mb.StopAllCoroutines();
            mb.CancelInvoke();
        }
    }

    public void OnPauseClick()
    {
        Instantiate(Resources.Load("uGUIMenus/PausePanel"), transform);
    }

    public void OnQuitClick()
    {
        Instantiate(Resources.Load("uGUIMenus/QuitPopup"), transform);
    }

    public void setPreyCount()
    {
        preyCountText.text = Variables.points + "/" + Constants.LevelTargetPoints[UserPrefs.currentLevel];
    }
}
