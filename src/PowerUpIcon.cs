/*
 * Drives a power-up indicator with a fill bar. Hide refills the bar to 1, so the next Show starts
 * full until the first UpdateBar call.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpIcon : MonoBehaviour
{
    public Image bar;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void UpdateBar(float fillAmount)
    {
        bar.fillAmount = fillAmount;
    }

    public void Hide()
    {
        bar.fillAmount = 1;
        gameObject.SetActive(false);
    }
}
