/*
 * Button_ToggleDropDownPanel shows the serialized drop-down panel if hidden and hides it if shown;
 * Start caches the GameMenuController component from gameMenuController, so that object must be
 * assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using BrivivikMenuController;

public class TogglePanel : MonoBehaviour
{
    [SerializeField]
    private GameObject dropDownPanelObj;

    public Button currentButton;
    private GameMenuController gameMenu;

    public GameObject gameMenuController;

    void Start()
    {
        gameMenu = gameMenuController.GetComponent<GameMenuController>();
    }

    public void Button_ToggleDropDownPanel()
    {
        dropDownPanelObj.SetActive(!dropDownPanelObj.activeSelf);

    }
}
