/*
 * Closes the credits panel with button and menu sounds and reopens the settings canvas.
 */
using UnityEngine;

public class CreditController : MonoBehaviour {
    public GameObject canvasSetting;

    public void ClosePanel(){
		FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.buttonClick);
		FXSounds.THIS.fxSound.PlayOneShot (FXSounds.THIS.canvasMenuIn);
		canvasSetting.SetActive (true);
		gameObject.SetActive (false);
	}
    
}
