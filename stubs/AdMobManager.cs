// Stand-in for the AdMob ads manager, which is not here: there is no AdMob network, so no ad is
// ever ready and the game falls back to Chartboost. Only the members the game calls.
using UnityEngine;

public class AdMobManager
{
    public static readonly AdMobManager instance = new AdMobManager();

    public bool IsInterstitialReady()
    {
        return false;
    }

    public void ShowInterstitial()
    {
        Debug.Log("AdMob: no interstitial here");
    }

    public bool IsRewardBasedVideoReady()
    {
        return false;
    }

    public void ShowRewardBasedVideo(IRewardedAds rewardedAds)
    {
        Debug.Log("AdMob: no rewarded video here");
    }
}
