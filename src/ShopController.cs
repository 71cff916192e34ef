using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store's shared parts, used by CanvasBuyMoreController.
/// </summary>
public class ShopController : MonoBehaviour {
    public Text yourCoins;
    public bool onlyClickAdsOne; // an ad has been watched since the store opened
    public GameObject showCanGetCoinsAds; // badge telling that ads can still pay coins

    void OnEnable()
    {
        yourCoins.text = PlayerPrefs.GetInt("YourCoins").ToString();
    }
}
