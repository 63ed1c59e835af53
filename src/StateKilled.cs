/*
 * The player state entered on death. On entry it plays the hit and game-over audio, posts the
 * killed posture to the animation controller and starts a one-second timer. When the timer ends,
 * the death is reported to GamePlayController. Collisions and touch input are ignored in this
 * state.
 */
using Lean.Touch;
using PribeNex;
using System.Collections;
using UnityEngine;

public class StateKilled : PlayerFsmState
{
    private PlayerAnimationController _playerAnimationController;


    public override void OnCollidedWith(BaseInteractiveObject o)
    {

    }

    private void Awake()
    {
        _playerAnimationController = GetComponent<PlayerAnimationController>();
    }

    IEnumerator KillDelayed()
    {
        yield return new WaitForSeconds(1f);
        GamePlayController.Instance.OnPlayerKilled();
    }

    public override void OnEnterState(string fromState)
    {
        SoundManager.Instance.PlaySingleSfx(E_SFX_Single.HitGround);
        SoundManager.Instance.PlayMusic(MusicClipType.GameOver);
        _playerAnimationController.OnPlayerKilled();
        // Stopping first means that entering again restarts the one-second delay, so a second
        // report is not queued.
        StopCoroutine("KillDelayed");
        StartCoroutine("KillDelayed");
    }

    public override void OnExitState(string toState)
    {
        // Leaving before the second has passed cancels the pending report.
        StopCoroutine("KillDelayed");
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
