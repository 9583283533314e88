/*
 * While the selected UI object is tagged OptionButton, horizontal input changes a slider: pushing
 * right raises it gradually, and a hard push left resets it to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class SliderController : MonoBehaviour
{
    public Button controllerButton;
    public Slider controllerSlider;

    public EventSystem eventSystem;

    GameObject selectedObj;

    float horizon;


    void Start()
    {

    }

    void Update()
    {
        Debug.Log(controllerSlider.value);
        horizon = Input.GetAxisRaw("Horizontal");

        if (eventSystem.currentSelectedGameObject == null)
            return;

        selectedObj = eventSystem.currentSelectedGameObject.gameObject; 

        if (selectedObj.tag == "OptionButton")
        {
            if (horizon > 0 && controllerSlider.value < 1)
            {
                // A full right push adds 0.01 per frame, so the fill speed depends on frame rate.
                controllerSlider.value += horizon / 100;
            }
            // Left input only acts below -0.8, and it jumps straight to 0 instead of stepping
            // down.
            if (horizon < -0.8f && controllerSlider.value > 0)
            {
                Debug.Log("MINUS");
                controllerSlider.value = 0;
            }

        }

    }
}
