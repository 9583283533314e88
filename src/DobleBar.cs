using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-layer bar: the front image shows the value at once, the back image follows it down.
/// </summary>
public class DobleBar : MonoBehaviour
{
    public Image frontBar;
    public Image backBar;
    private float followSpeed = 2f;

    public void UpdateBar(float current, float max)
    {
        frontBar.fillAmount = current / max;
        if (backBar.fillAmount < frontBar.fillAmount)
            backBar.fillAmount = frontBar.fillAmount;
    }

    void Update()
    {
        if (backBar.fillAmount > frontBar.fillAmount)
            backBar.fillAmount = Mathf.Max(frontBar.fillAmount, backBar.fillAmount - followSpeed * Time.deltaTime);
    }
}
