/*
 * Base class for rage-mode powerups built from three collected parts. Initialize must run before
 * any activation. It reads the player's upgrade level for the matching item and uses that level to
 * pick the duration from the upgrade duration table. Each collected part updates the icon and info
 * text and plays a voice for the first and second parts. The third part resets the count and
 * activates the powerup. Activation runs a Timer coroutine that drains the icon bar and then
 * deactivates, and both steps broadcast a rage-mode message carrying Type.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseRageModePowerup : MonoBehaviour
{
    private int _collectedAmount;
    public bool isActivated;
    public RageModeIcon icon;
    public PanelInGame inGameUI;
    public string iconId;
    public string labelID;
    private float _powerupDuration;

    public E_SfxVoiceType firstCollectedVoice;

    public E_SfxVoiceType activationVoice;
    
    public E_SfxVoiceType[] almostActovatedVoices;
    
    public abstract RageModePowerupType Type { get; }

    public void Initialize()
    {
        var itemUpgradeLevel = 0;

        switch (Type)
        {
            case RageModePowerupType.Laser:
                itemUpgradeLevel = GameData.Instance.playerInventory.GetItemUpgadeLevel(ConstData.ITEM_CODES[InventoryItem.Laser]);
                break;
            case RageModePowerupType.Rocket:
                itemUpgradeLevel = GameData.Instance.playerInventory.GetItemUpgadeLevel(ConstData.ITEM_CODES[InventoryItem.Rocket]);
                break;
            case RageModePowerupType.RoboRex:
                itemUpgradeLevel = GameData.Instance.playerInventory.GetItemUpgadeLevel(ConstData.ITEM_CODES[InventoryItem.RoboRex]);
                break;
            default:
                // Any type other than Laser, Rocket or RoboRex throws, so every new powerup type
                // needs a case here.
                throw new System.ArgumentOutOfRangeException();
        }
        
        // The upgrade level is used directly as an index, so it must lie within the duration
        // table.
        _powerupDuration = ConstData.POWERUP_UPGRADE_DURATIONS[itemUpgradeLevel];
    }

    public void OnPartCollected()
    {
        _collectedAmount++;
        icon.OnItemCollected(_collectedAmount);

        // For example, the second part shows "2/3".
        inGameUI.ShowInfoAnimation(iconId, _collectedAmount + "/3");
        
        if (_collectedAmount == 1)
        {
            SoundManager.Instance.PlayVoice(firstCollectedVoice, 0f, 1f, true);
        }
        else if (_collectedAmount == 2)
        {
            // almostActovatedVoices must not be empty, because an empty array would make index 0
            // out of range.
            SoundManager.Instance.PlayVoice(almostActovatedVoices[Random.Range(0, almostActovatedVoices.Length)], 0f, 1f, true);
        }

        if (_collectedAmount == 3)
        {
            _collectedAmount = 0;
            Activate();
        }
    }

    public virtual void Activate()
    {
        SoundManager.Instance.PlayVoice(activationVoice, 0f, 1f, true);
        inGameUI.ShowInfoAnimation(iconId, Language.Get(labelID));
        isActivated = true;
        // Restarting by name means a new activation begins a full-length timer instead of running
        // two at once.
        StopCoroutine("Timer");
        StartCoroutine("Timer", _powerupDuration);
        QuickCall<OnRageModeActivated>.Invoke(new OnRageModeActivated(Type));
    }

    IEnumerator Timer(float time)
    {
        float elapsedTime = 0;

        while (elapsedTime < time)
        {
            // Example: with time 8 and 2 seconds elapsed, the bar shows 1 - 2/8 = 0.75.
            icon.SetBarValue(1 - (elapsedTime / time));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        
        Deactivate();
    }

    public virtual void Deactivate()
    {
        StopCoroutine("Timer");
        isActivated = false;
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.PowerupOff);
        QuickCall<OnRageModeDeactivated>.Invoke(new OnRageModeDeactivated(Type));
    }

    public virtual void Clear()
    {
        icon.Clear();
        StopCoroutine("Timer");
        // Progress towards the next activation is discarded. Deactivate, with its off sound and
        // message, runs only if the powerup is currently active.
        _collectedAmount = 0;
        if (isActivated)
        {
            Deactivate();
        }
    }
}
