/*
 * Player state for game over that ignores every event: enter, exit, pause, resume, updates,
 * touches and collisions all do nothing, so input and contacts have no effect while it is current.
 */
using Lean.Touch;

public class StateGameOver : PribeNex.PlayerFsmState
{
    public override void OnCollidedWith(BaseInteractiveObject o)
    {
    }

    public override void OnEnterState(string fromState)
    {
    }

    public override void OnExitState(string toState)
    {
    }

    public override void OnPauseState()
    {
    }

    public override void OnResumeState()
    {
    }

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
