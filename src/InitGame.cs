/*
 * Writes a full set of default player data into PlayerPrefs the first time the game runs. The
 * Lauched flag gates the block and is set to 1 inside it, so later runs skip every write and keep
 * the saved progress. It also seeds the values NotificationTest later reads: the Gift flag, the
 * OpenLastDay timestamp and the coin total. Instance points to the most recent InitGame to wake.
 */
using UnityEngine;

public class InitGame : MonoBehaviour {

    public static InitGame Instance;
   
	// Use this for initialization
	void Awake () {
        Instance = this;

        // GetInt returns 0 for a missing key, so a fresh install enters this block and any later
        // run, with Lauched already 1, does not.
        if (PlayerPrefs.GetInt("Lauched") == 0)
        {

            // Rebuilding the date from its parts drops milliseconds; the text form is parsed back
            // with Convert.ToDateTime in NotificationTest, so both use the current culture's date
            // format.
            var currentTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
            PlayerPrefs.SetString("OpenLastDay", currentTime.ToString());

            // A value of 1 makes the daily gift available on the very first launch without waiting
            // a day.
            PlayerPrefs.SetInt("Gift", 1);

            PlayerPrefs.SetInt("NotificationCharacter", 0);
            PlayerPrefs.SetInt("LoginFacebook", 0);
            PlayerPrefs.SetInt("ShowRate", 0);

            PlayerPrefs.SetString("AccessToken", string.Empty);
            PlayerPrefs.SetInt("FirstGame", 0);
            PlayerPrefs.SetInt("YourStar", 0);

            // Each TowerCharacter slot 0 to 5 gets its own string entry, and TowerHealth and
            // GunLevel follow the same numbered-key pattern.
            PlayerPrefs.SetString("TowerCharacter0", "0/1");
            PlayerPrefs.SetString("TowerCharacter1", "0/2");
            PlayerPrefs.SetString("TowerCharacter2", "0/0");
            PlayerPrefs.SetString("TowerCharacter3", "0/0");
            PlayerPrefs.SetString("TowerCharacter4", "0/0");
            PlayerPrefs.SetString("TowerCharacter5", "0/0");
            PlayerPrefs.SetInt("NumberTower", 2);
            PlayerPrefs.SetInt("YourCoins", 99999999);
            PlayerPrefs.SetInt("CurrentLevel", 1);
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Hero", 0);
            // Set inside the block alongside the other defaults, so once saved every later launch
            // keeps the existing values.
            PlayerPrefs.SetInt("Lauched", 1);
            PlayerPrefs.SetInt("TowerHealth0", 150);
            PlayerPrefs.SetInt("TowerHealth1", 300);
            PlayerPrefs.SetInt("TowerHealth2", 450);
            PlayerPrefs.SetInt("TowerHealth3", 600);
            PlayerPrefs.SetInt("TowerHealth4", 750);
            PlayerPrefs.SetInt("GunLevel0", 1);
            PlayerPrefs.SetInt("GunLevel1", 1);
            PlayerPrefs.SetInt("GunLevel2", 1);
            PlayerPrefs.SetInt("GunLevel3", 1);
            PlayerPrefs.SetInt("GunLevel4", 1);
            PlayerPrefs.SetInt("GunLevel5", 1);
            PlayerPrefs.SetInt("GunLevel6", 1);
            
            PlayerPrefs.SetInt("PaysCharacter0", 0);
            PlayerPrefs.SetInt("PaysCharacter1", 100);
            PlayerPrefs.SetInt("PaysCharacter2", 0);
            PlayerPrefs.SetInt("PaysCharacter3", 8000);
            PlayerPrefs.SetInt("PaysCharacter4", 5000);
            PlayerPrefs.SetInt("PaysCharacter5", 9000);
            PlayerPrefs.SetInt("GetCoinClickedAds0", 0);
            PlayerPrefs.SetInt("GetCoinClickedAds1", 0);
            PlayerPrefs.SetInt("GetCoinClickedAds2", 0);
            PlayerPrefs.SetInt("GetCoinClickedAds3", 0);
            PlayerPrefs.SetInt("GetCoinClickedAds4", 0);
            PlayerPrefs.SetInt("GetCoinClickedAds5", 0);
            PlayerPrefs.SetInt("AdsClicked0", 0);
            PlayerPrefs.SetInt("AdsClicked1", 0);
            PlayerPrefs.SetInt("AdsClicked2", 0);
            PlayerPrefs.SetInt("AdsClicked3", 0);
            PlayerPrefs.SetInt("AdsClicked4", 0);
            PlayerPrefs.SetInt("AdsClicked5", 0);
            // Flushes all the defaults to storage at once, so they survive even if the app closes
            // before PlayerPrefs would otherwise save.
            PlayerPrefs.Save();
        }     
    }
}
