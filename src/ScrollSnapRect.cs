using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pages that snap one at a time; each child of content is a page. The help pages show the text of
/// the current page in txtInformationTut.
/// </summary>
public class ScrollSnapRect : MonoBehaviour {
    public Transform content;
    public int _currentPage;
    public Text txtInformationTut;
    public string[] stringInformations;

    public void NextScreen()
    {
        SetPage(_currentPage + 1);
    }

    public void PreviousScreen()
    {
        SetPage(_currentPage - 1);
    }

    void SetPage(int page)
    {
        // Stops at the first and the last page.
        if (page < 0 || page >= content.childCount)
        {
            return;
        }
        FXSounds.THIS.fxSound.PlayOneShot(FXSounds.THIS.scrollClicked);
        _currentPage = page;
        if (txtInformationTut != null)
        {
            txtInformationTut.text = stringInformations[page];
        }
    }
}
