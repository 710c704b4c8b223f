using UnityEngine;

public class PlayerSelectionMenu : MonoBehaviour
{
    public int selectedPlayer;

    public void UnlockedSelectedPlayer()
    {
        PlayerPrefs.SetInt("PlayerUnlocked" + selectedPlayer, 1);
        PlayerPrefs.Save();
    }
}
