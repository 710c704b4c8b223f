// Stand-in for the ad network SDK: requests are taken, but no ad is ever ready, so none is shown.
using UnityEngine;

public static class AdNetwork
{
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
}
