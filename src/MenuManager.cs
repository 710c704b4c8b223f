/*
 * StartMenu maps the current GameManager state to a prefab under Resources/uGUIMenus and spawns
 * it. A level unlock either spends coins through RewardManager or shows a rewarded ad whose
 * callback does the unlock. LoadScene is a coroutine that waits and then loads the Gameplay scene.
 */
using System.Collections;
using UnityEngine;

public class MenuManager : SingeltonBase<MenuManager>
{
    public bool isCameraShifted;
    public int currentMenu;
    public bool isVehicleMenuPresent;

    // Opens the menu of the current game state.
    public void StartMenu()
    {
        string menu = null;
        switch (SingeltonBase<GameManager>.Instance.GetCurrentGameState())
        {
            case GameManager.GameState.MAINMENU:
                menu = "MainMenu";
                break;
            case GameManager.GameState.LEVELSELECTIONMENU:
                menu = "LevelSelectionMenu";
                break;
            case GameManager.GameState.PLAYERSELECTIONMENU:
                menu = "PlayerSelectionMenu";
                break;
            case GameManager.GameState.VEHICLESELECTIONMENU:
                menu = "VehicleSelectionMenu";
                break;
        }
        // States without a menu here (LOADING, GAMEPLAY, LEVELSKIP, OUTOFCOINS) leave menu null. A
        // prefab that fails to load is skipped, since Instantiate throws on null.
        if (menu != null && Resources.Load("uGUIMenus/" + menu))
        {
            Instantiate(Resources.Load("uGUIMenus/" + menu));
        }
    }

    // Unlocking a level costs 200 coins; with fewer, the out-of-coins state opens instead.
    public void UnlockLevelWithCoins()
    {
        if (UserPrefs.totalCoins >= 200)
        {
            SingletonForScripts<RewardManager>.Instance.CurrencyBasedUnlockLevel();
        }
        else
        {
            SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.OUTOFCOINS);
        }
    }

    public void UnlockLevelWithAd()
    {
        SingeltonBase<AdsManager>.Instance.ShowRewardedAd(SingletonForScripts<RewardManager>.Instance.AdBasedUnlockLevel);
    }

    public IEnumerator LoadScene(float delay)
    {
        // WaitForSeconds runs on scaled time, so with timeScale 0 the load does not happen until
        // time runs again.
        yield return new WaitForSeconds(delay);
        Application.LoadLevel("Gameplay");
    }
}
