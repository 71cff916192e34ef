/*
 * Runs the coin shop panel, which switches between a real-money tab and a rewarded-video tab.
 * Purchases go through IAPManager.PurchaseProduct, and coins are added when the result comes back
 * in OnConsumePurchaseSucceeded. Rewarded views are counted per tier in PlayerPrefs.
 * ShowAdsGetCoins stores the tier in adsNumber, OnRewardedAdsSucceed passes it to CountAdsWatched,
 * and once a tier reaches its goal ButtonGetItClicked pays out and marks that tier claimed.
 * ShowAdsReward rebuilds the tier display from those keys each time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class CanvasBuyMoreController : MonoBehaviour , IRewardedAds, IPurchaseItem
{
	public GameObject realStore;
	public GameObject adsStore;

	[Header ("Real Store")]
	public Text[] realTextNominal;
	[Header ("Ads Store")]
	public Button[] btnClickShowAds;
	/// <summary>
	/// Holds one claim button per ad tier, shown when that tier's view count reaches its goal.
	/// </summary>
	public GameObject[] buttonGetIts;
	public Text[] textNumberClickedAds;

	/// <summary>
	/// Cached in Start and used to play the CanvasBuyHide animation.
	/// </summary>
	Animator anim;

	public ShopController shopController;
	public bool useRealMoney;

	void Start ()
	{
		anim = GetComponent<Animator>();
	}

	void OnEnable()
	{
		FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.canvasMenuIn);
		// Opening the panel always starts on the ads tab.
		ShowAdsReward();
	}
	/// <summary>
	/// Left empty because coins are credited only after the purchase is consumed, in
	/// OnConsumePurchaseSucceeded.
	/// </summary>
	public void OnPurchaseSucceeded(string sku)
	{

	}
	/// <summary>
	/// Maps the consumed product id to its effect: the NoAds flag, or 3000, 10000, 20000 or 50000
	/// coins for products 1 to 4. An unknown id changes nothing but still saves and refreshes the
	/// coin label.
	/// </summary>
	public void OnConsumePurchaseSucceeded(string sku)
	{
		if(sku == IAPManager.NO_ADS_ID)
		{
			PlayerPrefs.SetInt("NoAds",1);
		} else  if(sku == IAPManager.PRODUCT_1_ID)
		{
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+3000);
		} else if(sku == IAPManager.PRODUCT_2_ID)
		{
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+10000);
		} else if(sku == IAPManager.PRODUCT_3_ID)
		{
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+20000);
		} else if(sku == IAPManager.PRODUCT_4_ID)
		{
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+50000);
		}
		PlayerPrefs.Save();
		shopController.yourCoins.text = PlayerPrefs.GetInt("YourCoins").ToString();
	}

	public void BuyItem (int number)
	{
		// Index 0 is the remove-ads product and 1 to 4 are the coin packs; any other number does
		// nothing.
		switch(number){
		case 0:
			IAPManager.instance.PurchaseProduct(IAPManager.NO_ADS_ID,this);
			break;
		case 1:
			IAPManager.instance.PurchaseProduct(IAPManager.PRODUCT_1_ID,this);
			break;
		case 2:
			IAPManager.instance.PurchaseProduct(IAPManager.PRODUCT_2_ID,this);
			break;
		case 3:
			IAPManager.instance.PurchaseProduct(IAPManager.PRODUCT_3_ID,this);
			break;
		case 4:
			IAPManager.instance.PurchaseProduct(IAPManager.PRODUCT_4_ID,this);
			break;
		}
	}
	public void ShowRealStore()
	{
		adsStore.gameObject.SetActive(false);
		realStore.gameObject.SetActive(true);
		// The price labels are fixed text set here, not values read from the store.
		realTextNominal[0].text = "$ 2.99";
		realTextNominal[1].text = "$ 2.99";
		realTextNominal[2].text = "$ 6.99";
		realTextNominal[3].text = "$ 9.99";
		realTextNominal[4].text = "$ 19.99";
	}
	/// <summary>
	/// Shows at most one active tier, the first one not yet claimed.
	/// </summary>
	public void ShowAdsReward()
	{
		adsStore.gameObject.SetActive(true);
		realStore.gameObject.SetActive(false);
		Debug.Log("hackyhack: check is rewarded video ready");
		
		// Once an ad has been started in this shop session, the whole refresh is skipped and the
		// labels and buttons keep their earlier state.
		if(!shopController.onlyClickAdsOne)
		{
			// If neither provider has a video ready, no tier button is enabled.
			if(AdMobManager.instance.IsRewardBasedVideoReady() || ChartboostManager.instance.HasRewardedVideo()) {
				// Tiers unlock in order: tier n is shown while tier n-1 is claimed (its
				// GetCoinClickedAds key is 1) and tier n is not. The goals are 5, 20, 40, 70, 100
				// and 150 views. Example: GetCoinClickedAds0 = 1, GetCoinClickedAds1 = 0 and
				// AdsClicked1 = 12 shows tier 1 as "12/20" with its button enabled.
				if(PlayerPrefs.GetInt("GetCoinClickedAds0")==0)
				{
					if(PlayerPrefs.GetInt("AdsClicked0")<5)
					{
						textNumberClickedAds[0].text = PlayerPrefs.GetInt("AdsClicked0").ToString()+"/5";
						btnClickShowAds[0].interactable = true;
					} else {
						buttonGetIts[0].SetActive(true);
					}
				} else if(PlayerPrefs.GetInt("GetCoinClickedAds0")==1 && PlayerPrefs.GetInt("GetCoinClickedAds1")==0)
				{
					textNumberClickedAds[0].text = "Max";
					if(PlayerPrefs.GetInt("AdsClicked1")<20)
					{
						textNumberClickedAds[1].text = PlayerPrefs.GetInt("AdsClicked1").ToString()+"/20";
						btnClickShowAds[1].interactable = true;
					} else {
						buttonGetIts[1].SetActive(true);
					}
				} else if(PlayerPrefs.GetInt("GetCoinClickedAds1")==1 && PlayerPrefs.GetInt("GetCoinClickedAds2")==0)
				{
					textNumberClickedAds[0].text = "Max";
					textNumberClickedAds[1].text = "Max";
					if(PlayerPrefs.GetInt("AdsClicked2")<40)
					{
						textNumberClickedAds[2].text = PlayerPrefs.GetInt("AdsClicked2").ToString()+"/40";
						btnClickShowAds[2].interactable = true;
					} else {
						buttonGetIts[2].SetActive(true);
					}
				} else if(PlayerPrefs.GetInt("GetCoinClickedAds2")==1 && PlayerPrefs.GetInt("GetCoinClickedAds3")==0)
				{
					textNumberClickedAds[0].text = "Max";
					textNumberClickedAds[1].text = "Max";
					textNumberClickedAds[2].text = "Max";
					if(PlayerPrefs.GetInt("AdsClicked3")<70)
					{
						textNumberClickedAds[3].text = PlayerPrefs.GetInt("AdsClicked3").ToString()+"/70";
						btnClickShowAds[3].interactable = true;
					} else {
						buttonGetIts[3].SetActive(true);
					}
				} else if(PlayerPrefs.GetInt("GetCoinClickedAds3")==1 && PlayerPrefs.GetInt("GetCoinClickedAds4")==0)
				{
					textNumberClickedAds[0].text = "Max";
					textNumberClickedAds[1].text = "Max";
					textNumberClickedAds[2].text = "Max";
					textNumberClickedAds[3].text = "Max";
					if(PlayerPrefs.GetInt("AdsClicked4")<100)
					{
						textNumberClickedAds[4].text = PlayerPrefs.GetInt("AdsClicked4").ToString()+"/100";
						btnClickShowAds[4].interactable = true;

					} else {
						buttonGetIts[4].SetActive(true);
					}
				} else if(PlayerPrefs.GetInt("GetCoinClickedAds4")==1 && PlayerPrefs.GetInt("GetCoinClickedAds5")==0)
				{
					textNumberClickedAds[0].text = "Max";
					textNumberClickedAds[1].text = "Max";
					textNumberClickedAds[2].text = "Max";
					textNumberClickedAds[3].text = "Max";
					textNumberClickedAds[4].text = "Max";
					if(PlayerPrefs.GetInt("AdsClicked5")<150)
					{
						textNumberClickedAds[5].text = PlayerPrefs.GetInt("AdsClicked5").ToString()+"/150";
						btnClickShowAds[5].interactable = true;
					} else {
						buttonGetIts[5].SetActive(true);
					}
				} else {
					// Reached when none of the tier conditions above match, as once all six tiers
					// are claimed; every counter then reads Max.
					textNumberClickedAds[0].text = "Max";
					textNumberClickedAds[1].text = "Max";
					textNumberClickedAds[2].text = "Max";
					textNumberClickedAds[3].text = "Max";
					textNumberClickedAds[4].text = "Max";
					textNumberClickedAds[5].text = "Max";
				}
			}
		}
	}

	/// <summary>
	/// The tier of the video being shown. The reward callback carries no tier, so this field links
	/// ShowAdsGetCoins to CountAdsWatched, and a second tap before the callback overwrites it.
	/// </summary>
	int adsNumber;

	public void OnRewardedAdsSucceed(int reward)
	{
		Debug.Log("hackyhack: rewarded video success");
		CountAdsWatched(adsNumber);
	}

	// A tap shows the video; the step counts only when OnRewardedAdsSucceed calls back.
	public void ShowAdsGetCoins (int number)
	{
		// Flags the session so that ShowAdsReward and BackClicked treat an ad as started.
		shopController.onlyClickAdsOne = true;
		// Disabled to block repeat taps while the video is requested.
		btnClickShowAds[number].interactable = false;
		adsNumber = number;
		Debug.Log("hackyhack: show rewarded video");
		if(AdMobManager.instance.IsRewardBasedVideoReady()){
			AdMobManager.instance.ShowRewardBasedVideo(this);
		} else if(ChartboostManager.instance.HasRewardedVideo()){
			ChartboostManager.instance.ShowRewardedVideo(this);
		}
	}

	/// <summary>
	/// Adds one view to the tier's PlayerPrefs counter and updates its label. Reaching the goal
	/// shows Max and reveals the claim button. Example: AdsClicked1 at 19 becomes 20, which is not
	/// below 20, so tier 1 reads Max. A number outside 0 to 5 changes nothing.
	/// </summary>
	void CountAdsWatched (int number)
	{
		if(number == 0)
		{
			int temp = PlayerPrefs.GetInt("AdsClicked0")+1;
			PlayerPrefs.SetInt("AdsClicked0",temp);
			if(temp < 5)
			{
				textNumberClickedAds[0].text = temp.ToString()+"/5";
			} else {
				textNumberClickedAds[0].text = "Max";
				buttonGetIts[0].SetActive(true);
			}
		} else if(number == 1)
		{
			int temp1 = PlayerPrefs.GetInt("AdsClicked1")+1;
			PlayerPrefs.SetInt("AdsClicked1",temp1);
			if(temp1 < 20)
			{
				textNumberClickedAds[1].text = temp1.ToString()+"/20";
			} else {
				textNumberClickedAds[1].text = "Max";
				buttonGetIts[1].SetActive(true);
			}
		} else if(number == 2)
		{
			int temp2 = PlayerPrefs.GetInt("AdsClicked2")+1;
			PlayerPrefs.SetInt("AdsClicked2",temp2);
			if(temp2 < 40)
			{
				textNumberClickedAds[2].text = temp2.ToString()+"/40";
			} else {
				textNumberClickedAds[2].text = "Max";
				buttonGetIts[2].SetActive(true);
			}
		} else if(number == 3)
		{
			int temp3 = PlayerPrefs.GetInt("AdsClicked3")+1;
			PlayerPrefs.SetInt("AdsClicked3",temp3);
			if(temp3 < 70)
			{
				textNumberClickedAds[3].text = temp3.ToString()+"/70";
			} else {
				textNumberClickedAds[3].text = "Max";
				buttonGetIts[3].SetActive(true);
			}
		} else if(number == 4)
		{
			int temp4 = PlayerPrefs.GetInt("AdsClicked4")+1;
			PlayerPrefs.SetInt("AdsClicked4",temp4);
			if(temp4 < 100)
			{
				textNumberClickedAds[4].text = temp4.ToString()+"/100";
			} else {
				textNumberClickedAds[4].text = "Max";
				buttonGetIts[4].SetActive(true);
			}
		} else if(number == 5)
		{
			int temp5 = PlayerPrefs.GetInt("AdsClicked5")+1;
			PlayerPrefs.SetInt("AdsClicked5",temp5);
			if(temp5 < 150)
			{
				textNumberClickedAds[5].text = temp5.ToString()+"/150";
			} else {
				textNumberClickedAds[5].text = "Max";
				buttonGetIts[5].SetActive(true);
			}
		}
		// A single save covers whichever branch ran.
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Pays a tier's reward of 750, 1500, 4000, 10000, 25000 or 35000 coins for tiers 0 to 5.
	/// Setting the GetCoinClickedAds key moves the next ShowAdsReward on to the following tier. The
	/// save comes before the coin label reads the total back.
	/// </summary>
	public void ButtonGetItClicked (int number)
	{
		if(number == 0)
		{
			FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buyCashDone);
			PlayerPrefs.SetInt("GetCoinClickedAds0",1);
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+750);
			PlayerPrefs.Save();
			shopController.yourCoins.text = PlayerPrefs.GetInt("YourCoins").ToString();
			// Hides the shop controller's ads badge once a reward is claimed.
			shopController.showCanGetCoinsAds.SetActive(false);
			buttonGetIts[0].SetActive(false);
		} else if(number == 1)
		{
			FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buyCashDone);
			PlayerPrefs.SetInt("GetCoinClickedAds1",1);
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+1500);
			PlayerPrefs.Save();
			shopController.yourCoins.text = PlayerPrefs.GetInt("YourCoins").ToString();
			shopController.showCanGetCoinsAds.SetActive(false);
			buttonGetIts[1].SetActive(false);
		} else if(number == 2)
		{
			FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buyCashDone);
			PlayerPrefs.SetInt("GetCoinClickedAds2",1);
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+4000);
			PlayerPrefs.Save();
			shopController.yourCoins.text = PlayerPrefs.GetInt("YourCoins").ToString();
			shopController.showCanGetCoinsAds.SetActive(false);
			buttonGetIts[2].SetActive(false);
		} else if(number == 3)
		{
			FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buyCashDone);
			PlayerPrefs.SetInt("GetCoinClickedAds3",1);
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+10000);
			PlayerPrefs.Save();
			shopController.yourCoins.text = PlayerPrefs.GetInt("YourCoins").ToString();
			shopController.showCanGetCoinsAds.SetActive(false);
			buttonGetIts[3].SetActive(false);
		} else if(number == 4)
		{
			FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buyCashDone);
			PlayerPrefs.SetInt("GetCoinClickedAds4",1);
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+25000);
			PlayerPrefs.Save();
			shopController.yourCoins.text = PlayerPrefs.GetInt("YourCoins").ToString();
			shopController.showCanGetCoinsAds.SetActive(false);
			buttonGetIts[4].SetActive(false);
		} else if(number == 5)
		{
			FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buyCashDone);
			PlayerPrefs.SetInt("GetCoinClickedAds5",1);
			PlayerPrefs.SetInt("YourCoins",PlayerPrefs.GetInt("YourCoins")+35000);
			PlayerPrefs.Save();
			shopController.yourCoins.text = PlayerPrefs.GetInt("YourCoins").ToString();
			shopController.showCanGetCoinsAds.SetActive(false);
			buttonGetIts[5].SetActive(false);
		}
		// Any claim, including a number outside 0 to 5, ends with the panel's hide animation.
		anim.Play("CanvasBuyHide");
	}

	public void SetFalseGameObject()
	{
		gameObject.SetActive(false);
	}
	
	public void BackClicked()
	{
		FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buttonClick);
		FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.canvasMenuOut);
		// The ads badge is hidden on exit only if an ad was started this session.
		if(shopController.onlyClickAdsOne)
		{
			shopController.showCanGetCoinsAds.SetActive(false);
		}
		anim.Play("CanvasBuyHide");
	}
}
