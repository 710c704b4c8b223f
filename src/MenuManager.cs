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
        if (menu != null && Resources.Load("uGUIMenus/" + menu))
        {
            Instantiate(Resources.Load("uGUIMenus/" + menu));
        }
    }

    public IEnumerator LoadScene(float delay)
    {
        yield return new WaitForSeconds(delay);
        Application.LoadLevel("Gameplay");
    }
}
