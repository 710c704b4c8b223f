using System;
using UnityEngine;

public class AdsManager : SingeltonBase<AdsManager>
{
    public void RequestForAd()
    {
        Debug.Log("AdsManager: ad requested");
        AdNetwork.RequestInterstitial();
    }

    public void ShowAdOnLevelEnd()
    {
        if (AdNetwork.IsInterstitialReady())
        {
            AdNetwork.ShowInterstitial();
        }
        else
        {
            Debug.Log("AdsManager: no ad ready, level-end ad skipped");
        }
    }

    // The reward is given only when the ad network reports the rewarded ad watched.
    public void ShowRewardedAd(Action onWatched)
    {
        if (AdNetwork.IsRewardedAdReady())
        {
            AdNetwork.ShowRewardedAd(onWatched);
        }
    }
}
