/*
 * Sets up the end-of-battle screen each time it is enabled, based on LevelManager.THIS.gameState.
 * All buttons start hidden, and each of win, lose and pause then turns on its own set. A win pays
 * coins and stars from the surviving towers and may prompt a rating. A loss pays a random coin
 * amount and may show an interstitial ad, and a pause shows an interstitial and the resume button.
 * Results are written straight to PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EndGameCanvas : MonoBehaviour {

	public GameObject objNextLevel;
	public GameObject objPlayAgain;
	public GameObject objMainMenu;
	public GameObject objShop;
	public GameObject objResume;

	public Text txtStateGame;
	public Text yourCoinsCollected;
	public GameObject objCoinsShow;
	/// <summary>
	/// Indexed 0 for win, 1 for lose and 2 for pause, so it needs at least three entries.
	/// </summary>
	public string[] stringStateGame;
	public Text currentLeveltxt;
	public GameObject sunShine;
	Animator anim;
	public GameObject Hand;
	public GameObject						bonusCoins;
	public GameObject canvasRateUs;
	public GameObject showGift;

	void OnEnable () {
		anim = GetComponent<Animator> ();

		objNextLevel.SetActive (false); 
		objPlayAgain.SetActive (false);
		objMainMenu.SetActive (false);
		objShop.SetActive (false);
		objResume.SetActive (false);
		objCoinsShow.SetActive(false);
		if (LevelManager.THIS.gameState != GameState.PAUSE) {
			Debug.Log ("hackyhack: check is interstitial ready");
		if (AdMobManager.instance.IsInterstitialReady () || ChartboostManager.instance.HasIntersitial ()) {
				showGift.SetActive (true);
			}
		}
		if (LevelManager.THIS.gameState == GameState.WIN) {
			
			sunShine.SetActive (true);
			PlayerPrefs.SetInt ("ShowRate", PlayerPrefs.GetInt ("ShowRate") + 1);
			// ShowRate counts wins; on the seventh, with Rated still 0, it resets and the rating
			// canvas opens. Once Rated is nonzero the counter passes 7 and the equality never
			// matches again.
			if (PlayerPrefs.GetInt ("ShowRate") == 7 && PlayerPrefs.GetInt ("Rated") == 0) {
				PlayerPrefs.SetInt ("ShowRate", 0);
				canvasRateUs.SetActive (true);
			}
			PlayerPrefs.Save ();
			txtStateGame.text = stringStateGame [0];
			txtStateGame.color = Color.green;
			objCoinsShow.SetActive(true);
			// Random.Range with int bounds excludes the maximum, so this is 0 or 1.
			int probabilityShow = Random.Range (0, 2);
			Debug.Log ("hackyhack: check is rewarded video ready");
			// && binds before ||, so the bonus shows whenever AdMob has a video ready, or when
			// Chartboost has one and the roll is 1.
			if (AdMobManager.instance.IsRewardBasedVideoReady () || ChartboostManager.instance.HasRewardedVideo () && probabilityShow == 1) {
				bonusCoins.SetActive (true);
			}
			// FirstGame 1 means the tutorial battle just ended: it becomes 2, the hand shows, and
			// Next and Main Menu stay visible but cannot be clicked.
			if (PlayerPrefs.GetInt ("FirstGame") == 1) {
				PlayerPrefs.SetInt ("FirstGame", 2);
				PlayerPrefs.Save ();
				Hand.SetActive (true);
				objNextLevel.SetActive (true);
				objNextLevel.GetComponent<Button>().interactable = false;
				objMainMenu.SetActive (true);
				objMainMenu.GetComponent<Button>().interactable = false;
				objShop.SetActive (true);
			} else {
				objNextLevel.SetActive (true);
				objMainMenu.SetActive (true);
				objShop.SetActive (true); 
			}
			currentLeveltxt.text = PlayerPrefs.GetInt ("CurrentLevel").ToString ();

			float countTowerLive = 0;
			float countHealthTowerLive = 0;
			float countMaxHealthTower = 0;
			for (int i = 0; i < LevelManager.THIS.listTowerPlayerControllers.Count; i++) {
				countMaxHealthTower += LevelManager.THIS.listTowerPlayerControllers [i].maxHealth;
				if (!LevelManager.THIS.listTowerPlayerControllers [i].isDead) {
					countTowerLive += 1;
					countHealthTowerLive += LevelManager.THIS.listTowerPlayerControllers [i].currentHealth;
				}

			}
			// Example: level 10 with 3 of 4 towers alive gives (60 + 30) * 0.75 + 30 = 97.5,
			// truncated to 97.
			int coinsCollected = (int)(((60 + PlayerPrefs.GetInt ("CurrentLevel") * 3) * (countTowerLive / PlayerPrefs.GetInt ("NumberTower"))) + 30);
			// Stars run from 1 to 4 by the share of health left, truncated: full health gives 4,
			// 60% gives 2.8 so 2, and no health left gives 1.
			int star = (int)((countHealthTowerLive / countMaxHealthTower) * 3 + 1);
			PlayerPrefs.SetInt ("YourStar", PlayerPrefs.GetInt ("YourStar") + star);
			yourCoinsCollected.text = coinsCollected.ToString();
			PlayerPrefs.SetInt ("YourCoins", PlayerPrefs.GetInt ("YourCoins") + coinsCollected);
			PlayerPrefs.Save ();
			SetScore (PlayerPrefs.GetInt ("YourStar"));
		} else if (LevelManager.THIS.gameState == GameState.LOSE) {
			Debug.Log ("hackyhack: show interstitial game over");
			// NoAds defaults to 0 when unset; AdMob is tried first, and Chartboost only if AdMob
			// has nothing ready.
			if (PlayerPrefs.GetInt ("NoAds", 0) == 0) {
				if (AdMobManager.instance.IsInterstitialReady ()) {
					AdMobManager.instance.ShowInterstitial ();
				} else if (ChartboostManager.instance.HasIntersitial ()) {
					ChartboostManager.instance.ShowIntersitial ();
				}
			}

			txtStateGame.text = stringStateGame [1];
			txtStateGame.color = Color.red;
			objCoinsShow.SetActive (true);
			if (PlayerPrefs.GetInt ("FirstGame") == 1) {
				PlayerPrefs.SetInt ("FirstGame", 2);
				PlayerPrefs.Save ();
				Hand.SetActive (true);
				objPlayAgain.SetActive (true);
				objPlayAgain.GetComponent<Button>().interactable = false;
				objMainMenu.SetActive (true);
				objMainMenu.GetComponent<Button>().interactable = false;
				objShop.SetActive (true);
			} else {
				objPlayAgain.SetActive (true);
				objMainMenu.SetActive (true);
				objShop.SetActive (true);
			}
			currentLeveltxt.text = PlayerPrefs.GetInt ("CurrentLevel").ToString ();
			// Int bounds exclude 30, so a loss pays 15 to 29 coins.
			int coinsAdd = Random.Range (15, 30);
			yourCoinsCollected.text = coinsAdd.ToString();
			PlayerPrefs.SetInt ("YourCoins", PlayerPrefs.GetInt ("YourCoins") + coinsAdd);
			PlayerPrefs.Save ();
		} else if (LevelManager.THIS.gameState == GameState.PAUSE) {
			Debug.Log ("hackyhack: show interstitial pause");
			if (PlayerPrefs.GetInt ("NoAds", 0) == 0) {
				if (AdMobManager.instance.IsInterstitialReady ()) {
					AdMobManager.instance.ShowInterstitial ();
				} else if (ChartboostManager.instance.HasIntersitial ()) {
					ChartboostManager.instance.ShowIntersitial ();
				}
			}


			txtStateGame.text = stringStateGame [2];
			txtStateGame.color = Color.blue;
			objPlayAgain.SetActive (true);
			objMainMenu.SetActive (true);
			objResume.SetActive (true);
		}  
	}
	public void HideGameObject(){
		gameObject.SetActive (false);
	}
	public void SetScore(int score){
		Dictionary<string, string> currentGameScore = new Dictionary<string, string>();
		currentGameScore["score"] = score.ToString();
	}
		
}
