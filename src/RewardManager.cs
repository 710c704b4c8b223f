/*
 * Applies rewards from ads or coin purchases: unlocking the next level of the current episode,
 * granting 200 coins, or unlocking the selected player. The level and coin paths write progress
 * through UserPrefs.Save, destroy any open selection menu found by tag, and then call
 * MenuManager.StartMenu.
 */
using UnityEngine;

public class RewardManager : SingletonForScripts<RewardManager>
{
	public void AdBasedUnlockLevel()
	{
		// currentEpisode is 1-based, so episode 1 maps to array index 0, and the unlocked-level
		// count stored for that episode goes up by one.
		UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] = UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] + 1;
		UserPrefs.Save();
		if (GameObject.FindWithTag("LevelSelectionMenu"))
		{
			Destroy(GameObject.FindWithTag("LevelSelectionMenu"));
		}
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSELECTIONMENU);
		// Only the ad path removes the object tagged LockedLevelScriptCoinVideo.
		Destroy(GameObject.FindGameObjectWithTag("LockedLevelScriptCoinVideo"));
		SingeltonBase<MenuManager>.Instance.StartMenu();
	}

	public void CurrencyBasedUnlockLevel()
	{
		UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] = UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] + 1;
		SingeltonBase<GameManager>.Instance.SubtractCoins(200);
		UserPrefs.Save();
		if (GameObject.FindWithTag("LevelSelectionMenu"))
		{
			Destroy(GameObject.FindWithTag("LevelSelectionMenu"));
		}
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELSELECTIONMENU);
		SingeltonBase<MenuManager>.Instance.StartMenu();
	}

	public void CoinsRewardOnAd()
	{
		SingeltonBase<GAManager>.Instance.LogResourceEvent(false, "Coin", 200f, "Coin", "Coin");
		SingeltonBase<GameManager>.Instance.AddCoins(200);
		UserPrefs.Save();
		if (GameObject.FindWithTag("PlayerSelectionMenu"))
		{
			Destroy(GameObject.FindWithTag("PlayerSelectionMenu"));
			SingeltonBase<GameManager>.Instance.currentGameState = GameManager.GameState.PLAYERSELECTIONMENU;
		}
		SingeltonBase<MenuManager>.Instance.StartMenu();
		Debug.Log("Command for Coin is rewarding");
	}

	public void PlayerUnlockAd()
	{
		if (GameObject.FindWithTag("PlayerSelectionMenu"))
		{
			GameObject.FindWithTag("PlayerSelectionMenu").GetComponent<PlayerSelectionMenu>().UnlockedSelectedPlayer();
		}
	}
}
