using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Moves the handle button with horizontal input while it is selected, and derives the slider value
/// from the handle position.
/// </summary>
public class SliderMover : MonoBehaviour
{
    public Slider slider;
    public Button sliderButton;

    private RectTransform buttonRectTransform;

    public static int controllerNumber;

    private float moveSpeed = 150f; // Adjust this to control the horizontal movement speed
    public float defaultValue = 4f; // The default value you want to set for slider1

    private void Start()
    {
        buttonRectTransform = sliderButton.GetComponent<RectTransform>();

        slider.minValue = 1;
        slider.maxValue = 10;
        slider.value = defaultValue; // Set the slider to the default value

        // Calculate the initial position of the Button based on the default value.
        float sliderWidth = slider.GetComponent<RectTransform>().sizeDelta.x;
        // With the default 4 on a 1 to 10 range this gives (4-1)/9, about 0.33.
        float normalizedValue = (slider.value - slider.minValue) / (slider.maxValue - slider.minValue);
        Vector3 buttonPosition = buttonRectTransform.localPosition;
        // Maps 0..1 onto -width/2..+width/2, so on a 300-wide slider 0.33 puts the handle at about
        // -50.
        buttonPosition.x = normalizedValue * sliderWidth - sliderWidth / 2f;
        buttonRectTransform.localPosition = buttonPosition;
    }

    // Update is called once per frame
    void Update()
    {
        float joyStickHorizontal = Input.GetAxis("Horizontal");
        if (EventSystem.current.currentSelectedGameObject == sliderButton.gameObject && joyStickHorizontal != 0)
        {
            Vector3 buttonPosition = buttonRectTransform.localPosition;

            // Move the Button horizontally based on the joyStickHorizontal input
            buttonPosition.x += joyStickHorizontal * moveSpeed * Time.deltaTime;

            // Clamp the Button's position to ensure it stays within the slider's range
            float sliderWidth = slider.GetComponent<RectTransform>().sizeDelta.x;
            // Clamping before deriving the value keeps the result within 1 to 10.
            buttonPosition.x = Mathf.Clamp(buttonPosition.x, -sliderWidth / 2f, sliderWidth / 2f);

            buttonRectTransform.localPosition = buttonPosition;

            // Calculate the corresponding slider value based on the Button's position
            float normalizedValue = (buttonPosition.x + sliderWidth / 2f) / sliderWidth;
            slider.value = normalizedValue * (slider.maxValue - slider.minValue) + slider.minValue;
            // Truncates, so any value from 4.0 up to 4.99 reads as 4.
            controllerNumber = (int)slider.value;
        }
    }

    public float XSpeed()
    {
        return slider.value;
    }

}
