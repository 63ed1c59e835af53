/*
 * A transient player state that carries out the revive when entered and then requests the switch
 * back to the in-game state. Collisions, input and update ticks are ignored.
 */
using Lean.Touch;
using PribeNex;
using UnityEngine;

public class StateRevive : PlayerFsmState
{
    PlayerController _playerController;
    PlayerAnimationController _playerAnimationController;

    public override void OnCollidedWith(BaseInteractiveObject o)
    {

    }

    private void Awake()
    {
        _playerController = GetComponent<PlayerController>();
        _playerAnimationController = GetComponent<PlayerAnimationController>();
    }

    public override void OnEnterState(string fromState)
    {
        // The animations reset to running, objects within 40 units are cleared, and only then is
        // the transition to InGame requested from inside this entry call.
        _playerAnimationController.OnRevived();
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
        PlayerController.DestroyObjectsInArea(transform.position, 40f);
        _playerController.FsmTransition(PlayerController.PlayerFsmTransition.ToInGame);
    }

    public override void OnExitState(string toState)
    {

    }

    public override void OnPauseState() { }
    public override void OnResumeState() { }
    public override void OnUpdateState()
    {

    }

    public override void OnFixedUpdate()
    {
    }

    public override void OnFingerDown(LeanFinger finger)
    {
    }

    public override void OnFingerSet(LeanFinger finger)
    {
    }

    public override void OnFingerUp(LeanFinger finger)
    {
    }

}
