/*
 * Resets the tutorial pager to its first page and text on enable. On disable it hides the menu
 * background chosen by LoadData.THIS.randomBackGround and reactivates mainCanvasPlay.
 */
using UnityEngine;

public class HelpPanelController : MonoBehaviour {

	public GameObject backGround;
	public GameObject mainCanvasPlay;
	void OnEnable(){
		FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.canvasMenuIn);
		ScrollSnapRect scrollSnapRect = this.GetComponentInChildren<ScrollSnapRect>();
		scrollSnapRect._currentPage = 0;
		scrollSnapRect.txtInformationTut.text = scrollSnapRect.stringInformations [0];
	}

	void OnDisable(){
		FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.canvasMenuOut);
		if(backGround!=null){
			backGround.transform.GetChild (LoadData.THIS.randomBackGround).gameObject.SetActive (false);
		}
		mainCanvasPlay.SetActive (true);
	}
}
