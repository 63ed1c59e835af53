/*
 * General two-button dialog driven by SimplePopupData. Show copies the title, body and button
 * labels. Each button is shown only when its callback is set, and a click runs that callback and
 * then hides the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SimplePopup : BasePopup
{
    private SimplePopupData _data;
    public Text titleLabel;
    public Text bodyLabel;

    public Text positiveBtnLabel;
    public Text negativeBtnLabel;

    public GameObject btnPositive;
    public GameObject btnNegative;

    public override void Show<T>(T data, PopupManager popupManager)
    {
        base.Show<T>(data, popupManager);

        _data = data as SimplePopupData;
        titleLabel.text = _data.titleLabel;
        bodyLabel.text = _data.bodyLabel;
        positiveBtnLabel.text = _data.positiveBtnLabel;
        negativeBtnLabel.text = _data.negativeBtnLabel;

        // A null callback hides its button, e.g. data built with only onPositive shows a single
        // button.
        btnPositive.SetActive(_data.onPositive != null);
        btnNegative.SetActive(_data.onNegative != null);
    }

    public void OnBtnNegative()
    {
        if (_data.onNegative != null)
        {
            _data.onNegative();
        }
        Hide();
    }

    public void OnBtnPositive()
    {
        if (_data.onPositive != null)
        {
            _data.onPositive();
        }
        Hide();
    }
}

[Serializable]
public class SimplePopupData
{
    public string titleLabel;
    public string bodyLabel;
    public string positiveBtnLabel;
    public string negativeBtnLabel;
    /// <summary>
    /// Either action may be null, in which case the click handler skips the call and the button
    /// stays hidden.
    /// </summary>
    public Action onPositive;
    public Action onNegative;

    public SimplePopupData()
    {
    }

    // The names the older screens build this data with.
    public string popupTitle { get { return titleLabel; } set { titleLabel = value; } }
    public string popupBody { get { return bodyLabel; } set { bodyLabel = value; } }
    public Action onPositiveBtn { get { return onPositive; } set { onPositive = value; } }
    public Action onNegativeBtn { get { return onNegative; } set { onNegative = value; } }

    /// <summary>
    /// Both callbacks default to null, so omitting them gives a popup with no buttons.
    /// MysteryBoxPopup passes an empty positive action so its notice shows one button that just
    /// closes it.
    /// </summary>
    public SimplePopupData(string titleLabel, string bodyLabel, string positiveBtnLabel, string negativeBtnLabel, Action onPositive = null, Action onNegative = null)
    {
        this.titleLabel = titleLabel;
        this.bodyLabel = bodyLabel;
        this.positiveBtnLabel = positiveBtnLabel;
        this.negativeBtnLabel = negativeBtnLabel;
        this.onPositive = onPositive;
        this.onNegative = onNegative;
    }
}
