// Stand-in for the ad network SDK: requests are taken, but no ad is ever ready, so none is shown.
// Only a test may set rewardedAdReady; a rewarded ad then reports at once that it was watched.
using System;
using UnityEngine;

public static class AdNetwork
{
    public static bool rewardedAdReady;

    public static void RequestInterstitial()
    {
        Debug.Log("AdNetwork: interstitial requested");
    }

    public static bool IsInterstitialReady()
    {
        return false;
    }

    public static void ShowInterstitial()
    {
        Debug.Log("AdNetwork: interstitial shown");
    }

    public static bool IsRewardedAdReady()
    {
        if (!rewardedAdReady)
        {
            Debug.Log("AdNetwork: no rewarded ad ready");
        }
        return rewardedAdReady;
    }

    public static void ShowRewardedAd(Action onWatched)
    {
        Debug.Log("AdNetwork: rewarded ad watched");
        onWatched();
    }
}
