/*
 * Defines the player state machine and its abstract state. The machine forwards pause, resume,
 * update, fixed update, Lean Touch finger down, set and up, and collision calls to the current
 * state, and does nothing when no state is set. Every concrete state must implement all of these
 * handlers and has a public fsm field for its machine. CurrentState, and the enter and exit hooks
 * that StateGameOver overrides, come from FsmBaseMachine and FsmBaseState.
 */
using Lean.Touch;
using UnityEngine;

namespace PribeNex
{
    public class PlayerFsmMachine : FsmBaseMachine<PlayerFsmState>
    {
        public void OnCollidedWith(BaseInteractiveObject o)
        {
            if (CurrentState != null)
            {
                CurrentState.OnCollidedWith(o);
            }
        }

        public void OnPauseState()
        {
            if (CurrentState != null)
            {
                CurrentState.OnPauseState();
            }
        }

        public void OnResumeState()
        {
            if (CurrentState != null)
            {
                CurrentState.OnResumeState();
            }
        }

        public void OnUpdateState()
        {
            if (CurrentState != null)
            {
                CurrentState.OnUpdateState();
            }
        }

        public void OnFixedUpdateState()
        {
            if (CurrentState != null)
            {
                // Note that the names differ: the machine's OnFixedUpdateState calls the state's
                // OnFixedUpdate.
                CurrentState.OnFixedUpdate();
            }
        }

        public void OnFingerDown(LeanFinger finger)
        {
            if (CurrentState != null)
            {
                CurrentState.OnFingerDown(finger);
            }
        }

        public void OnFingerSet(LeanFinger finger)
        {
            if (CurrentState != null)
            {
                CurrentState.OnFingerSet(finger);
            }
        }

        public void OnFingerUp(LeanFinger finger)
        {
            if (CurrentState != null)
            {
                CurrentState.OnFingerUp(finger);
            }
        }
    }

    public abstract class PlayerFsmState : FsmBaseState
    {
        public PlayerFsmMachine fsm;

        public abstract void OnPauseState();
        public abstract void OnResumeState();
        public abstract void OnUpdateState();
        public abstract void OnFixedUpdate();
        public abstract void OnFingerDown(LeanFinger finger);
        public abstract void OnFingerSet(LeanFinger finger);
        public abstract void OnFingerUp(LeanFinger finger);
        public abstract void OnCollidedWith(BaseInteractiveObject o);
    }
}
