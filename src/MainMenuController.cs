using UnityEngine;

/// <summary>
/// Opens the Begin scene on the main menu, or on the store when the end panel's Shop button sent
/// the player here (LevelManager.LoadMainMenuOrLoadShop clears LoadData.isMainMenu).
/// </summary>
public class MainMenuController : MonoBehaviour {
    public GameObject mainCanvasMenu;
    public GameObject shoppingCanvas;

    void Start()
    {
        if (LoadData.THIS.isMainMenu)
        {
            mainCanvasMenu.SetActive(true);
        }
        else
        {
            shoppingCanvas.SetActive(true);
        }
    }
}
