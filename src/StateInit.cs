/*
 * A player state in which every callback is empty: collisions, touch input, updates and state
 * enter and exit are all ignored. While it is active the player stays passive until the state
 * machine moves elsewhere.
 */
using Lean.Touch;
using PribeNex;
using UnityEngine;

public class StateInit : PlayerFsmState
{
    public override void OnCollidedWith(BaseInteractiveObject o)
    {

    }

    private void Awake()
    {

    }

    public override void OnEnterState(string fromState)
    {
        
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
