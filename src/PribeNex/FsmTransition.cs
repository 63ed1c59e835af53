/*
 * Pairs a transition ID with its target state. Both values are set only by the constructor.
 */
namespace PribeNex
{
    /// <summary>
    /// FSM Transition.
    /// </summary>
    public sealed class FsmTransition
    {
        public string ID { get; private set; }
        public FsmBaseState TatgetState { get; private set; }

        public FsmTransition(string id, FsmBaseState tatgetState) {
            this.ID = id;
            TatgetState = tatgetState;
        }
    }
}
