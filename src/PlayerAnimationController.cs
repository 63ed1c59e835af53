/*
 * Drives the player, shadow and camera Animators and the player's slot colliders from gameplay
 * callbacks such as jump, slide, death and revive. Awake finds the camera and shadow animators.
 * The player animator and body object arrive later through an OnNewSkinCreated message, so player
 * animation calls need a skin to exist first. Every posture change goes through
 * UpdatePlayerPositionOnLine, which writes the PlayerStatus as an integer to the animators and
 * moves each registered PlayerCollider. The camera's Id parameter is set to 0 on reload, 1 on
 * start and revive, and 2 on death.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    private Animator _cameraAnimator;
    private Animator _animatorPlayer;
    private Animator _animatorPlayerShadow;
    private GameObject _playerBodyObject;

    public List<PlayerCollider> colliders = new List<PlayerCollider>();

    void Awake()
    {
        // The main camera must have a parent that carries the camera Animator.
        _cameraAnimator = Camera.main.transform.parent.GetComponent<Animator>();
        _animatorPlayerShadow = transform.Find("ShadowPivot/shadow").GetComponent<Animator>();

        QuickCall<ReloadGameMessage>.RegisterListener(OnGameReloaded);
        QuickCall<OnNewSkinCreated>.RegisterListener(OnNewAvatarCreated);
    }

    void OnNewAvatarCreated(OnNewSkinCreated o)
    {
        // This runs again for each new skin, so the references follow the most recently created
        // avatar.
        _animatorPlayer = o.referenceHolder.mainAnimator;
        _playerBodyObject = o.referenceHolder.body.gameObject;
    }

    void UpdatePlayerPositionOnLine(PlayerStatus status)
    {
        // Clears any pending Bite trigger so that it cannot fire after the posture change.
        _animatorPlayer.ResetTrigger("Bite");

        // The enum's integer value serves both as the animator parameter and, inside
        // PlayerCollider, as the index into its slots array, so the enum order must match the slot
        // order.
        int position = (int)status;

        colliders.ForEach(o => o.SetNewClolliderSlot(status));

        _animatorPlayer.SetInteger("position", position);

        if (_animatorPlayerShadow.isInitialized)
        {
            _animatorPlayerShadow.SetInteger("position", position);
        }
    }

    public void OnPlayerKilled()
    {
        // The colliders stay where they are here, because PlayerCollider ignores the Killed
        // status.
        UpdatePlayerPositionOnLine(PlayerStatus.Killed);
        _cameraAnimator.SetInteger("Id", 2);
    }

    public void OnRevived()
    {
        // Both animators are forced back to their mid state at normalized time 0 before the Run
        // status is posted.
        _animatorPlayer.Play("Standard.Mid", 0, 0);
        _animatorPlayerShadow.Play("Mid", 0, 0);
        UpdatePlayerPositionOnLine(PlayerStatus.Run);
        _cameraAnimator.SetInteger("Id", 1);
    }

    public void OnJump()
    {
        UpdatePlayerPositionOnLine(PlayerStatus.Jump);
    }

    public void OnSlide()
    {
        UpdatePlayerPositionOnLine(PlayerStatus.Slide);
    }

    public void OnRun()
    {
        UpdatePlayerPositionOnLine(PlayerStatus.Run);
    }

    public void OnGameStarted()
    {
        OnRun();
        _cameraAnimator.SetInteger("Id", 1);
    }

    void OnGameReloaded(ReloadGameMessage msg)
    {
        ShowHidePlayerBody(true);
        _animatorPlayerShadow.Play("Mid", 0, 0);
        // On reload, position is set to -1 instead of a PlayerStatus value, and the colliders snap
        // to slot 1 without running the movement coroutine.
        _animatorPlayer.SetInteger("position", -1);
        _animatorPlayer.Play("InMenu", 0, 0);
        colliders.ForEach(o => o.ResetToSlotImmediately(1));
        _cameraAnimator.SetInteger("Id", 0);
    }

    public void PlayBiteAnimation()
    {

    }

    public void PlayRocketAnimation()
    {
        _animatorPlayer.Play("Rocket", 0, 0);
    }

    public void StopRocketAnimation()
    {
        _animatorPlayer.Play("Standard.Mid", 0, 0);
    }

    /// <summary>
    /// Moves only the colliders and leaves every animator parameter unchanged.
    /// </summary>
    public void SetRocketCollisionTriggers(PlayerStatus position)
    {
        colliders.ForEach(o => o.SetNewClolliderSlot(position));
    }

    public void EnableShieldMode(bool isEnabled)
    {
        _animatorPlayer.SetBool("Shield", isEnabled);
    }

    public void PlayLaserAnimation()
    {
        _animatorPlayer.Play("Laser", 0, 0);
    }

    public void StopLaserAnimation()
    {
        _animatorPlayer.Play("Standard.Mid", 0, 0);
    }

    public void ShowHidePlayerBody(bool isVisible)
    {
        Debug.LogError("PLAYER BODY : " + _playerBodyObject.name + isVisible);
        _playerBodyObject.SetActive(isVisible);
    }

    private void OnDestroy()
    {
        QuickCall<ReloadGameMessage>.RemoveListner(OnGameReloaded);
        QuickCall<OnNewSkinCreated>.RemoveListner(OnNewAvatarCreated);
    }
}
