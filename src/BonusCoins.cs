/*
 * A button that plays a rewarded video, taking AdMobManager first and ChartboostManager when AdMob
 * has none ready, then animates itself out.
 */
using UnityEngine;
using UnityEngine.UI;
public class BonusCoins : MonoBehaviour, IRewardedAds 
{
	public void OnRewardedAdsSucceed(int reward)
	{
		Debug.Log("hackyhack: rewarded video success");
	}

	void OnEnable()
	{
		Debug.Log("hackyhack: check is rewarded video ready");
		// The button becomes interactable when either provider has a video ready. This method
		// never turns it off again.
		if(AdMobManager.instance.IsRewardBasedVideoReady() || ChartboostManager.instance.HasRewardedVideo()){
			gameObject.GetComponent<Button>().interactable = true;
		}
	}

	public void ClickWatchAds()
	{
		Debug.Log("hackyhack: show rewarded video");
		if(AdMobManager.instance.IsRewardBasedVideoReady()){
			AdMobManager.instance.ShowRewardBasedVideo(this);
		} else if(ChartboostManager.instance.HasRewardedVideo()){
			ChartboostManager.instance.ShowRewardedVideo(this);
		}
		gameObject.GetComponent<Animator>().Play("BonusCoinsOut");
	}

}
