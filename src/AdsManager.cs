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
}
