using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup with one of its messages, for example 2 not enough coins, 5 hero locked before level 10,
/// 6 play with friends not available.
/// </summary>
public class PopUpController : MonoBehaviour {
    public Text txtInformation;
    public string[] stringInformations;

    public void ShowInfomationPopUp(int number)
    {
        txtInformation.text = stringInformations[number];
    }
}
