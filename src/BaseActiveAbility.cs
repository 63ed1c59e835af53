/*
 * Base class for player abilities that tracks whether an ability is active and whether it is
 * cooling down. Activate broadcasts the activation and starts a Cooldown coroutine. That coroutine
 * reports progress through cooldownStatusChanged: 1 falling to 0 over duration, then 0 rising to 1
 * over cooldown, after which both flags clear. Subclasses provide OnDeactivated. Deactivate calls
 * it, and so do game reloads and game starts, but only when a flag is set. Listeners are
 * registered in Awake and removed in OnDestroy, so overrides must call the base versions.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public abstract class BaseActiveAbility : MonoBehaviour {
    public ActiveAbilityType type;
    public float duration = 5f;
    public float cooldown = 1f;

    private bool _isActivated;
    private bool _isInCooldown;
    
    public Action<float> cooldownStatusChanged;

    public bool IsActivated() {
        return _isActivated;
    }

    public bool CanBeActivated() {
        // An ability can be used again only after both the active phase and the cooldown have
        // finished.
        return !_isActivated && !_isInCooldown;
    }

    public virtual void Awake()
    {
        QuickCall<ReloadGameMessage>.RegisterListener(OnReloadGame);
        QuickCall<OnGameStartedMessage>.RegisterListener(OnGameStarted);
    }
    
    public virtual void Activate() {
        if (_isInCooldown || _isActivated) {
            Debug.LogError("Ability can't be activted!");
            return;
        }

        QuickCall<OnAbilityActivated>.Invoke(new OnAbilityActivated());

        _isActivated = true;

        // Stopping first keeps a single Cooldown coroutine even if activation is reached again.
        StopCoroutine("Cooldown");
        StartCoroutine("Cooldown");
    }

    public virtual void Deactivate() {
        Debug.Log("Ability Deactivated" + type);

        _isActivated = false;
        OnDeactivated();
        
    }

    public abstract void OnDeactivated();

    public virtual void ForceDeactivateAndClear()
    {
        // Reports 1, the value a finished cooldown ends at, before the flags are reset.
        cooldownStatusChanged.Invoke(1);
        _isInCooldown = false;
        _isActivated = false;
        StopCoroutine("Cooldown");
    }

    private IEnumerator Cooldown() {
        _isInCooldown = true;
        float elapsedTime = 0;

        // Example: with duration 5 and cooldown 1, the value falls from 1 to 0 over about five
        // seconds, then rises back over about one second. A duration of zero or less skips the
        // falling phase.
        if (duration > 0) {
            while (elapsedTime < duration) {
                if (cooldownStatusChanged != null) {
                    cooldownStatusChanged.Invoke(Mathf.Lerp(1, 0, elapsedTime / duration));
                }

                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }

        elapsedTime = 0;
        while (elapsedTime < cooldown) {
            if (cooldownStatusChanged != null) {
                cooldownStatusChanged.Invoke(Mathf.Lerp(0, 1, elapsedTime / cooldown));
            }

            elapsedTime += Time.deltaTime;
            yield return null;
        }


        _isInCooldown = false;
        // Clearing _isActivated here ends the active state when the cooldown finishes, even if
        // Deactivate never ran.
        _isActivated = false;
    }

    private void OnReloadGame(ReloadGameMessage o)
    {
        if (_isInCooldown || _isActivated)
        {
            _isInCooldown = false;
            _isActivated = false;
            StopCoroutine("Cooldown");
            OnDeactivated();
        }
    }
    
    private void OnGameStarted(OnGameStartedMessage o)
    {
        if (_isInCooldown || _isActivated)
        {
            _isInCooldown = false;
            _isActivated = false;
            StopCoroutine("Cooldown");
            OnDeactivated();
        }
    }

    public virtual void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnReloadGame);
        QuickCall<OnGameStartedMessage>.RemoveListner(OnGameStarted);
    }
}
