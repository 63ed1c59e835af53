/*
 * Sets a rage-mode bar either from preset fill values indexed by the collected count or from a
 * direct value; Clear empties it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RageModeIcon : MonoBehaviour
{
    public Image bar;

    public float[] barValues;

    public void OnItemCollected(int currentAmount)
    {
        // currentAmount indexes barValues directly, so it must lie between 0 and Length - 1.
        bar.fillAmount = barValues[currentAmount];
    }

    public void SetBarValue(float fillAmount)
    {
        bar.fillAmount = fillAmount;
    }

    public void Clear()
    {
        SetBarValue(0);
    }
}
