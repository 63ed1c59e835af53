using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace PribeNex
{
    /// <summary>
    /// FSM State. Used with StateMachine
    /// Used to inherit Machine states from this Base FSM state
    /// </summary>
    public abstract class FsmBaseState : MonoBehaviour
    {
        [Header("Unique ID:")]
        public string stateID;

        /// <summary>
        /// fromState is an empty string on the machine's first entry.
        /// </summary>
        public abstract void OnEnterState(string fromState);
        public abstract void OnExitState(string toState);

        /// <summary>
        /// Null until InitState runs.
        /// </summary>
        List<FsmTransition> _transitions;
        public List<FsmTransition> Transitions { get { return _transitions; } }

        /// <summary>
        /// Adds the transition to the current state
        /// </summary>
        /// <param name="transition">Transition.</param>
        public void AddTransition(FsmTransition transition) {
            // A transition is refused if its ID or its target is already used, so each state has
            // at most one transition per target.
            var t = _transitions.FirstOrDefault (o => o.ID == transition.ID || o.TatgetState == transition.TatgetState);
            if(t != null)
              Debug.LogError(string.Format("Transition {0}, exists",transition.ID));
            else
              _transitions.Add(transition);
        }

        /// <summary>
        /// Called by the machine on registration and discards any transitions added earlier.
        /// </summary>
        public void InitState(string stateID) {
          this.stateID = stateID;
          _transitions = new List<FsmTransition>();
        }

        /// <summary>
        /// Gets FSM state Transition.
        /// </summary>
        /// <param name="transitionID">Transition I.</param>
        public FsmTransition GetTransition(string transitionID) {
            // A missing ID logs an error and returns null.
            var t = _transitions.SingleOrDefault (o => o.ID == transitionID);
          	if (t == null) {
          			Debug.LogError(string.Format("{0}   --- {1} -->   (doesnt exist) ",stateID,transitionID));
          			return null;
          	}
          	return t;
        }
    }
}
