/*
 * Base class for timed single powerups. Initialize must run first so the duration comes from the
 * player's upgrade level for the matching item. Activate plays a random voice if any are set,
 * shows the info text and the icon, marks the powerup active and restarts the Timer coroutine.
 * Timer drains the icon bar from 1 to 0 over the duration and then calls Deactivate, which plays
 * the off sound and hides the icon.
 */
using System.Collections;
using UnityEngine;


public abstract class BaseSinglePowerup : MonoBehaviour
{
    public PanelInGame inGameUI;
    public bool isActivated;
    public PowerUpIcon powerUpIcon;
    public string iconId;
    public string labelID;
    private float _powerupDuration;

    public E_SfxVoiceType[] randomVoice;

    public abstract SinglePowerupType Type { get; }

    public void Initialize()
    {
        var itemUpgradeLevel = 0;

        switch (Type)
        {
            case SinglePowerupType.Magnet:
                itemUpgradeLevel =
                    GameData.Instance.playerInventory.GetItemUpgadeLevel(ConstData.ITEM_CODES[InventoryItem.Magnet]);
                break;
            case SinglePowerupType.DoubleScore:
                itemUpgradeLevel =
                    GameData.Instance.playerInventory.GetItemUpgadeLevel(ConstData.ITEM_CODES[InventoryItem.x2score]);
                break;
            default:
                // Only Magnet and DoubleScore are handled; any other type throws.
                throw new System.ArgumentOutOfRangeException();
        }

        _powerupDuration = ConstData.POWERUP_UPGRADE_DURATIONS[itemUpgradeLevel];
    }

    public virtual void Activate()
    {
        if (randomVoice.Length > 0)
        {
            var voice = randomVoice[Random.Range(0, randomVoice.Length)];
            SoundManager.Instance.PlayVoice(voice, 0f, 1f, true);
        }
        
        inGameUI.ShowInfoAnimation(iconId, Language.Get(labelID));
        isActivated = true;
        StopCoroutine("Timer");
        // Activating while already active restarts the full duration rather than adding to what is
        // left.
        StartCoroutine("Timer", _powerupDuration);
        powerUpIcon.Show();
    }

    IEnumerator Timer(float time)
    {
        float elapsedTime = 0;

        while (elapsedTime < time)
        {
            // Unity's object check skips the bar update when the icon is unassigned or destroyed,
            // so the timer still runs to Deactivate.
            if (powerUpIcon)
            {
                // Example: with time 10 and 4 seconds elapsed, the bar is set to 0.6.
                powerUpIcon.UpdateBar(1 - (elapsedTime / time));
            }

            elapsedTime += Time.deltaTime;
            yield return null;
        }
        
        Deactivate();
    }

    public virtual void Deactivate()
    {
        StopCoroutine("Timer");
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.PowerupOff);
        powerUpIcon.Hide();
        isActivated = false;
    }
}
