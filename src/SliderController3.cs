/*
 * Each frame, reads the raw horizontal axis and, only while the EventSystem's selected object is
 * tagged "OptionButton3", raises the slider by one hundredth of the axis value or snaps it to zero
 * on a strong left push.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SliderController3 : MonoBehaviour
{
    public Button controllerButton;

    public Slider controllerSlider;

    public EventSystem eventSystem;

    private GameObject selectedObj;
    private float horizon;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        horizon = Input.GetAxisRaw("Horizontal");
        selectedObj = eventSystem.currentSelectedGameObject;

        if (selectedObj != null && selectedObj.tag == "OptionButton3")
        {
            if (horizon > 0 && controllerSlider.value < 1)
            {
                controllerSlider.value += (horizon / 100f);
            }
            // Only input below -0.8 acts, so a light left push leaves the slider unchanged.
            if (horizon < -0.8f && controllerSlider.value > 0)
            {
                controllerSlider.value = 0f;
            }
        }
    }
}
