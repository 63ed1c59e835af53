/*
 * Drives the tutorial overlay: it plays named clips on the hand animator and shows an info label
 * that can hide itself after a delay.
 */
using System;
using System.Collections;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

public class PanelTutotial : MView<UiPanelType>
{
    public Animator handAnimation;

    public Text infoLabel;
    public Animator labelAnimator;

    public override UiPanelType Type
    {
        get { return UiPanelType.Tutorial; }
    }

    public void PlayTutorialClip(string name)
    {
        handAnimation.Play(name);
    }

    /// <summary>
    /// A time of -1 keeps the label up; any other value hides it after that many real seconds. Any
    /// pending hide is stopped first so an older delay cannot hide newer text, and Show restarts
    /// from time 0.
    /// </summary>
    public void SetInfoLabelText(string text, float time = -1)
    {
        StopCoroutine("HideTextDelayed");
        infoLabel.text = text;
        labelAnimator.Play("Show", 0, 0);
        if (time != -1)
            StartCoroutine("HideTextDelayed", time);
    }

    private IEnumerator HideTextDelayed(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        labelAnimator.Play("Hide", 0, 0);
    }
}
