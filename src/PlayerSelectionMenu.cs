/*
 * Unlocks players by saving PlayerUnlocked plus the selected index, for example PlayerUnlocked2 =
 * 1, and starts rewarded ads whose RewardManager callbacks grant the unlock or coins.
 */
using UnityEngine;

public class PlayerSelectionMenu : MonoBehaviour
{
    public int selectedPlayer;

    public void UnlockedSelectedPlayer()
    {
        PlayerPrefs.SetInt("PlayerUnlocked" + selectedPlayer, 1);
        PlayerPrefs.Save();
    }

    public void UnlockPlayerWithAd()
    {
        SingeltonBase<AdsManager>.Instance.ShowRewardedAd(SingletonForScripts<RewardManager>.Instance.PlayerUnlockAd);
    }

    public void CoinsWithAd()
    {
        SingeltonBase<AdsManager>.Instance.ShowRewardedAd(SingletonForScripts<RewardManager>.Instance.CoinsRewardOnAd);
    }
}
