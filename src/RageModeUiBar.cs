/*
 * Links a rage mode powerup type to a UI bar, whose image fill SetAmount sets directly from the
 * given value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Serializable]
public class RageModeUiBar
{
    #region Public Fields

    public RageModePowerupType type;

    public Image barImage;

    public Animator animator;

    #endregion

    #region Public Methods

    public void SetAmount(float amount)
    {
        this.barImage.fillAmount = amount;
    }

    #endregion
}
