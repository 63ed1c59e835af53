using System.Collections.Generic;
using UnityEngine;

namespace PribeNex
{
    /// <summary>
    /// Base FSM Machine
    /// </summary>
    public abstract class FsmBaseMachine<T> where T : FsmBaseState
    {
        T _currentState;
        Dictionary<string,T> _states;

        public FsmBaseMachine() {
            _states = new Dictionary<string, T>();
        }

        /// <summary>
        /// Gets the current Fsm MAchine state.
        /// </summary>
        public T CurrentState
        {
            get { return _currentState; }
        }

        /// <summary>
        /// Adds the state to the machine.
        /// To be used by state initializer
        /// </summary>
        /// <param name="state">State.</param>
        public void AddState(T state) {
            // Duplicate IDs are rejected with an error, so the state registered first keeps the
            // ID.
            if (_states.ContainsKey(state.stateID)) {
          			Debug.LogError(string.Format("State {0} exists", state.stateID));
          			return;
            }
            // InitState replaces the state's transition list, so transitions must be added after
            // the state is registered or they are lost.
            state.InitState (state.stateID);
            _states.Add(state.stateID,state);
        }

        /// <summary>
        /// Set the initial StateMachine state
        /// To be used by script initializer 
        /// </summary>
        /// <param name="state">State to start to.</param>
        public void RunFSM(T state) {
            ChangeState(state);
        }

        /// <summary>
        /// Raises the transition message.
        /// Use to transition to other state:
        /// </summary>
        /// <param name="transitionID">Transition I.</param>
        public void DoTransition(string transitionID) {
            // _currentState is null until RunFSM has run once. An unknown transition ID logs an
            // error and leaves the state unchanged.
            var transition = _currentState.GetTransition(transitionID);
            if (transition != null) {
                ChangeState(transition.TatgetState as T);
            }
        }

        private void ChangeState(T state) {
        		// Only registered states can be entered.
        		if (!_states.ContainsValue(state)) {
        				Debug.LogError(string.Format("State {0} doesn't exist", state.stateID));
        				return;
        		}

        		// On the first entry there is no previous state, so OnEnterState receives an empty
        		// string.
        		string oldStateID = string.Empty;
        		if (_currentState != null) {
        				oldStateID = _currentState.stateID;
        				// Exit runs while the old state is still current and receives the target's
        				// ID.
        				_currentState.OnExitState(state.stateID);
        		}

        		_currentState = state;
        		_currentState.OnEnterState(oldStateID);
        }
    }
}
