/*
 * While the selected UI object is tagged OptionButton2, horizontal input nudges a slider up or
 * resets it to zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class SliderController2 : MonoBehaviour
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
        horizon = Input.GetAxisRaw("Horizontal");

        // With nothing selected, input is ignored, though the axis is still read every frame.
        if (eventSystem.currentSelectedGameObject == null)
            return;

        selectedObj = eventSystem.currentSelectedGameObject.gameObject; 

        if (selectedObj.tag == "OptionButton2")
        {
            if (horizon > 0 && controllerSlider.value < 1)
            {
                // A full right push adds 0.01 per frame, e.g. 0.5 reaches 0.6 after ten frames.
                controllerSlider.value += horizon / 100;
            }
            // Only a strong left push below -0.8 acts, and it resets the value straight to 0.
            if (horizon < -0.8f && controllerSlider.value > 0)
            {
                controllerSlider.value = 0;
            }

        }

    }
}
