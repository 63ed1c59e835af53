/*
 * Shows or hides the current avatar's grab triggers and switches the player's shield animation
 * mode; the trigger list is replaced on each OnNewSkinCreated message.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldController : MonoBehaviour
{
    List <GraberTrigger> _shieldTriggers = new List <GraberTrigger>();

    public PlayerAnimationController playeAnimationController;

    void Awake()
    {
        QuickCall<OnNewSkinCreated>.RegisterListener(OnNewAvatarCreated);
    }

    void OnNewAvatarCreated(OnNewSkinCreated o)
    {    
       
        // Clear empties the old list object in place before the field is pointed at the new
        // avatar's list.
        _shieldTriggers.Clear();
        _shieldTriggers = o.referenceHolder.graberTrigers;
    }

    public void Activate()
    {
        _shieldTriggers.ForEach(o => o.gameObject.SetActive(true));
        playeAnimationController.EnableShieldMode(true);
    }

    public void Deactivate()
    {
        Debug.LogError("DEACTIVATE SHIELD");
        _shieldTriggers.ForEach(o => o.gameObject.SetActive(false));
        playeAnimationController.EnableShieldMode(false);
    }

    private void OnDestroy()
    {
        QuickCall<OnNewSkinCreated>.RemoveListner(OnNewAvatarCreated);
    }
}
