/*
 * Offers a revive after game over, paid with tokens or an in-app purchase, against a three-second
 * timer that cancels when it runs out. Each exit stores either the revive or the cancel action
 * from RevivePopupData and then hides. OnHided runs the stored action, so the game reacts only
 * after hiding. The in-app path listens for an OnIapPurchased event through QuickCall, and OnHided
 * removes that listener.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class RevivePopup : BasePopup
{
    Action _curentOnHidedAction;

    /// <summary>
    /// You currently have 99 gems
    /// </summary>
    public Text currentGemsLabel;

    public Button gemReviveBtn;
    /// <summary>
    /// revive cost = 15 -> show only when enough money
    /// </summary>
    public Text currentCostLabel;

    public Button iapReviveBtn;
    public Text iapCostLabel;


    public Sprite sptiteGemFullBtn;
    public Sprite sptiteIapFullBtn;
    public Image timeBar;

    private RevivePopupData _reviveData;

    public E_SfxVoiceType[] gameOverVoices;
    public override void Show<T>(T data, PopupManager popupManager)
    {
        base.Show<T>(data, popupManager);

        SoundManager.Instance.PlayVoice(gameOverVoices[UnityEngine.Random.Range(0, gameOverVoices.Length)]);

        _reviveData = data as RevivePopupData;
        var currentMoney = MSingleton<GameData>.Instance.GetCurrency("_TOKENS");
        currentGemsLabel.text = string.Format(Language.Get("_REVIVE_YOU_HAVE_X_GEMS"), currentMoney);
        currentCostLabel.text = _reviveData.reviveTokenCost.ToString();

        // When tokens do not cover the cost, the gem button is removed and the IAP button takes
        // sptiteIapFullBtn. If the IAP is also unavailable, both buttons are hidden, leaving only
        // the timer or cancel.
        if (_reviveData.reviveTokenCost > currentMoney)
        {
            gemReviveBtn.gameObject.SetActive(false);
            iapReviveBtn.image.sprite = sptiteIapFullBtn;           
        }

        var iapItem = MSingleton<IAPManager>.Instance.GetIAPItemData("revive_item");
        if(iapItem == null || !iapItem.availableToPurchase)
        {
            iapReviveBtn.gameObject.SetActive(false);
            gemReviveBtn.image.sprite = sptiteGemFullBtn;
        }
        else
        {
            iapCostLabel.text = iapItem.metadata.localizedPriceString;
        }    

        StartCoroutine("TimeCounter");
    }

    private IEnumerator TimeCounter()
    {
        var countTime = 3f;
        float startTime = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < startTime + countTime)
        {
            // The fill falls linearly from 1 to 0 in real time, checked once per frame. For
            // example, 1.5 s in gives 0.5.
            timeBar.fillAmount = Mathf.Lerp(1f, 0f, (Time.realtimeSinceStartup - startTime) / countTime);
            yield return null;
        }
        OnButtonCancelRevive();
    }

    public void OnButtonCancelRevive()
    {
        // Stopping by name matches the StartCoroutine call by name, so the timer cannot later
        // expire and call this again.
        StopCoroutine("TimeCounter");
        _curentOnHidedAction = _reviveData.onCancelReiveAction;
        Hide();
    }

    public void OnButtonRevive()
    {
        StopCoroutine("TimeCounter");
        // Tokens are spent both in the local GameData copy and on the backend. Affordability is
        // not rechecked here; it relies on Show having hidden this button.
        MSingleton<GameData>.Instance.ConsumeCurrenciesLocally("_TOKENS", _reviveData.reviveTokenCost);
        MSingleton<BackendController>.Instance.ConsumeCurrency(0, _reviveData.reviveTokenCost);
        _curentOnHidedAction = _reviveData.onReiveAction;
        Hide();
    }

    public override void OnHided()
    {
        if (_curentOnHidedAction != null)
        {
            _curentOnHidedAction();
        }

        QuickCall<OnIapPurchased>.RemoveListner(OnIapPurchased);

        base.OnHided();
    }

    public void OnButtonReviveWithIAP()
    {
        StopCoroutine("TimeCounter"); 
        // The timer is halted and the bar refilled while the store purchase runs, so it cannot
        // expire mid-purchase.
        timeBar.fillAmount = 1f;

        QuickCall<OnIapPurchased>.RegisterListener(OnIapPurchased);
        MSingleton<IAPManager>.Instance.BuyProductID("revive_item");
    }

    private void OnIapPurchased(OnIapPurchased o)
    {
        // Events for other products are ignored. A successful purchase revives without spending
        // tokens, and a failed one takes the cancel path.
        if(o.iapID == "revive_item")
        {
            if (o.succes)
            {
                _curentOnHidedAction = _reviveData.onReiveAction;
                Hide();
            }
            else
            {
                OnButtonCancelRevive();
            }
        }
    }
}

public class RevivePopupData
{
    public int reviveTokenCost;

    public Action onReiveAction;
    public Action onCancelReiveAction;

    public RevivePopupData(int reviveTokenCost, Action onReiveAction, Action onCancelReiveAction)
    {
        this.reviveTokenCost = reviveTokenCost;
        this.onReiveAction = onReiveAction;
        this.onCancelReiveAction = onCancelReiveAction;
    }
}
