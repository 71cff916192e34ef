/*
 * Drives the play-selection menu: on enable it shows the saved level, star points and a star
 * progress bar, then sends clicks to the battle scene, the shop or back to the main menu. A first
 * Play detours through the help panel and sets LoadData.THIS.isClickPlayFirstGame, so that when
 * the panel closes and this canvas is enabled again, OnEnable starts loading the scene. Back and
 * Shop both play the hide animation and set isTrasitionShop, which HideCanvas reads to choose the
 * next canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasChoosePlay : MonoBehaviour {
	public GameObject backGround;
	public GameObject mainCavasMenu;
	public GameObject shoppingCanvas;
	public GameObject backGroundLoadScene;
	public GameObject snipper;
	public GameObject helpPanel;
	public Text txtNumberLevel;
	public Text yourPoints;
	public Image slideImageStar;
	Animator anim;
	/// <summary>
	/// Set by the first accepted click so later clicks are ignored until OnEnable or HideCanvas
	/// clears it.
	/// </summary>
	bool isHaveButtonClicked;
	bool isTrasitionShop;
	public GameObject popUp;
	void Start () {
		anim = GetComponent<Animator> ();
	}
	void OnEnable(){
		FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.canvasMenuIn);
		isHaveButtonClicked = false;
		isTrasitionShop = false;
		txtNumberLevel.text = PlayerPrefs.GetInt ("CurrentLevel").ToString ();

		int starShow = PlayerPrefs.GetInt ("YourStar");
		yourPoints.text = "Poins : " + starShow.ToString ();
		// Fill is the star total over 510, rounded to two decimals; for example 100 stars gives
		// 0.196, then 19.6 rounds to 20, so 0.2.
		slideImageStar.fillAmount = Mathf.Round( (starShow / 510f) *100 )/100;
		// Closing the help that the first Play opened shows this canvas again: the battle starts.
		if (LoadData.THIS.isClickPlayFirstGame) {
			LoadData.THIS.isClickPlayFirstGame = false;
			isHaveButtonClicked = true;
			PlayerPrefs.SetInt ("FirstGame", 1);
			PlayerPrefs.Save ();
			StartCoroutine (WaitLoadScene ());
		}
	}
	public void ClickedBack(){
		if (!isHaveButtonClicked) {
			FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.buttonClick);
			FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.canvasMenuOut);
			isHaveButtonClicked = true;
			isTrasitionShop = false;
			anim.Play ("CanvasChoosePlayHide");
		}
	}
	public void ClickedLoadScene(){
		if (!isHaveButtonClicked) {
			FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.buttonClick);
			isHaveButtonClicked = true;
			// FirstGame 0 means the first Play has not happened yet; OnEnable later moves it to 1.
			if (PlayerPrefs.GetInt ("FirstGame") == 0) {
				LoadData.THIS.isClickPlayFirstGame = true;
				helpPanel.SetActive (true);
				backGround.transform.GetChild (LoadData.THIS.randomBackGround).gameObject.SetActive (true);
				mainCavasMenu.SetActive (false);
				gameObject.SetActive (false);

			} else {
				StartCoroutine (WaitLoadScene ());
			}
		}
	}

	IEnumerator WaitLoadScene(){
		backGroundLoadScene.transform.GetChild (LoadData.THIS.randomBackGround).gameObject.SetActive (true);
		snipper.SetActive (true);
		LoadData.THIS.canTouchOnlyOne = true;
		LoadData.THIS.canTouchMultiple = true;
		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadScene ("MainGame");
	}
	public void ClickShopping(){
		if (!isHaveButtonClicked) {
			FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.buttonClick);
			FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.canvasMenuOut);
			isHaveButtonClicked = true;
			isTrasitionShop = true;
			anim.Play ("CanvasChoosePlayHide");
		}
	}
	/// <summary>
	/// The shop path leaves isHaveButtonClicked set; OnEnable clears it when this canvas is shown
	/// again.
	/// </summary>
	public void HideCanvas(){
		if (isTrasitionShop) {
			shoppingCanvas.SetActive (true);
			gameObject.SetActive (false);
		} else {
			isHaveButtonClicked = false;
			backGround.transform.GetChild (LoadData.THIS.randomBackGround).gameObject.SetActive (false);
			mainCavasMenu.SetActive (true);
			gameObject.SetActive (false);
		}
	}

	public void VsFriends(){
		FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.buttonClick);
		popUp.GetComponent<PopUpController>().ShowInfomationPopUp(6);
		popUp.SetActive(true);
	}
}
