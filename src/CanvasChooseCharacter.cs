/*
 * Character picker that shows the names and price for the page the ScrollSnapRectItem is on, and
 * buys and selects that character with saved coins. A purchase stores the page as Hero, sets that
 * character's price in PlayerPrefs to 0 and plays the out animation.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class CanvasChooseCharacter : MonoBehaviour
{
	public string[] topNameCharacters;
	public string[] botNameCharacters;
	int[] coinsBuyCharacters;

	public Text txtTopName;
	public Text txtBottomName;
	public Text txtCoinsBuy;

	public ScrollSnapRectItem scr;
	int oldPageSelect;

	bool isBackClick;
	Animator anim;
	public GameObject popUp;

	void OnEnable ()
	{
		// Prices are read again on every enable, so a character bought earlier now shows 0.
		// Exactly six characters are read.
		coinsBuyCharacters = new int[6];
		for(int i=0;i<6;i++)
		{
			coinsBuyCharacters[i] = PlayerPrefs.GetInt("PaysCharacter"+i);
		}
		anim = GetComponent<Animator>();
		// -1 never matches a page, so the first Update fills in the labels.
		oldPageSelect = -1;
		scr.startingPage = PlayerPrefs.GetInt("Hero");
		isBackClick = false;
	}
		
	void Update ()
	{
		// The labels change only when the scroller's page differs from the last one shown.
		if(oldPageSelect!=scr._currentPage)
		{
			oldPageSelect = scr._currentPage;
			txtTopName.text = topNameCharacters[oldPageSelect];
			txtBottomName.text = botNameCharacters[oldPageSelect];
			txtCoinsBuy.text = coinsBuyCharacters[oldPageSelect].ToString();
		}
	}

	public void BackClicked()
	{
		// isBackClick blocks a second exit or purchase while the out animation plays.
		if(!isBackClick){
			FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buttonClick);
			FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.canvasMenuOut);
			isBackClick = true;
			anim.Play("CanvasChooseCharacterOut");
		}
	}

	public void SetActiveFalse()
	{
		gameObject.SetActive(false);
	}

	public void ClickChooseCharacter()
	{
		// Page 2 also needs a CurrentLevel of at least 10; below that, popup 5 is shown and
		// nothing is spent.
		if(oldPageSelect == 2) {
			if(PlayerPrefs.GetInt("CurrentLevel")<10)
			{
				FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.showPopup);
				popUp.GetComponent<PopUpController>().ShowInfomationPopUp(5);
				popUp.SetActive(true);
			} else
			{
				// Example: 1200 coins and a price of 1500 leave -300, so popup 2 is shown and no
				// coins are taken.
				int coinsRemain = PlayerPrefs.GetInt("YourCoins")-coinsBuyCharacters[oldPageSelect];
				if(coinsRemain>=0)
				{
					if(!isBackClick){
						FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buyCashDone);
						FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.characterSelecteds[2]);
						PlayerPrefs.SetInt("Hero",oldPageSelect);
						PlayerPrefs.SetInt("PaysCharacter"+oldPageSelect,0);
						isBackClick = true;
						PlayerPrefs.SetInt("YourCoins",coinsRemain);
						PlayerPrefs.Save();
						anim.Play("CanvasChooseCharacterOut");
					}
				} else 
				{
					FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.showPopup);
					popUp.GetComponent<PopUpController>().ShowInfomationPopUp(2);
					popUp.SetActive(true);
				}
			}
		} else
		{
			int coinsRemain = PlayerPrefs.GetInt("YourCoins")-coinsBuyCharacters[oldPageSelect];
			if(coinsRemain>=0)
			{
				if(!isBackClick){
					FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.buyCashDone);
					FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.characterSelecteds[oldPageSelect]);
					PlayerPrefs.SetInt("Hero",oldPageSelect);
					PlayerPrefs.SetInt("PaysCharacter"+oldPageSelect,0);
					isBackClick = true;
					PlayerPrefs.SetInt("YourCoins",coinsRemain);
					PlayerPrefs.Save();
					anim.Play("CanvasChooseCharacterOut");
				}
			} else
			{
				FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.showPopup);
				popUp.GetComponent<PopUpController>().ShowInfomationPopUp(2);
				popUp.SetActive(true);
			}
		}
	}
}
