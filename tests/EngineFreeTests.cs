/*
 * Tests game code that needs no scene: the player state machine, the tamper-checked HashInt and
 * the static QuickCall listener list. Engine.Reset clears the shared log and quit flag before the
 * tests that read Debug.History or Engine.QuitRequested. The assembly attribute below runs the
 * tests one at a time, because Engine, Debug.History, PlayerPrefs and static listener lists are
 * shared by every test in the assembly.
 */
using System.Reflection;
using PribeNex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class EngineFreeTests
    {
        /// <summary>
        /// Records the state id passed to its enter and exit hooks; every other hook does nothing.
        /// </summary>
        class TestState : PlayerFsmState
        {
            public string entered, exited;
            public override void OnEnterState(string fromState) => entered = fromState;
            public override void OnExitState(string toState) => exited = toState;
            public override void OnUpdateState() { }
            public override void OnFixedUpdate() { }
            public override void OnPauseState() { }
            public override void OnResumeState() { }
            public override void OnFingerDown(Lean.Touch.LeanFinger finger) { }
            public override void OnFingerSet(Lean.Touch.LeanFinger finger) { }
            public override void OnFingerUp(Lean.Touch.LeanFinger finger) { }
            public override void OnCollidedWith(BaseInteractiveObject o) { }
        }

        /// <summary>
        /// Each call makes a new GameObject, so two different components can carry the same
        /// stateID, as the duplicate below does.
        /// </summary>
        static TestState State(string id)
        {
            var s = new GameObject(id).AddComponent<TestState>();
            s.stateID = id;
            return s;
        }

        [Fact]
        public void StateMachineFollowsOnlyItsTransitions()
        {
            Engine.Reset();
            var fsm = new PlayerFsmMachine();
            TestState a = State("a"), b = State("b"), duplicate = State("a");
            fsm.AddState(a);
            fsm.AddState(b);
            // The second state with id "a" is refused and logged as "State a exists".
            fsm.AddState(duplicate);
            a.AddTransition(new FsmTransition("go", b));
            // A second transition to the same target is refused even under another name, so only
            // "go" is kept.
            a.AddTransition(new FsmTransition("again", b));
            Assert.Single(a.Transitions);
            Assert.Contains(Debug.History, l => l.Contains("State a exists"));

            fsm.RunFSM(a);
            // Starting the machine enters the first state with an empty from-state id.
            Assert.Equal("", a.entered);
            fsm.DoTransition("missing");
            Assert.Same(a, fsm.CurrentState);
            fsm.DoTransition("go");
            Assert.Same(b, fsm.CurrentState);
            Assert.Equal("b", a.exited);
            Assert.Equal("a", b.entered);

            // The duplicate was never added, so running it is ignored and b stays current.
            fsm.RunFSM(duplicate);
            Assert.Same(b, fsm.CurrentState);
        }

        [Fact]
        public void HashIntRefusesAValueChangedFromOutside()
        {
            Engine.Reset();
            var score = new HashInt(5);
            score.Value += 10;
            Assert.Equal(15, score.Value);
            // Writing the private field directly stands for a change from outside: the next read
            // gives 0, and the next set asks the engine to quit without storing 3.
            typeof(HashInt).GetField("_currentValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(score, 9999);
            Assert.Equal(0, score.Value);
            score.Value = 3;
            Assert.True(Engine.QuitRequested);
            // Putting back 15, the last value set through Value, makes reads pass again, so the
            // check compares against that kept value.
            typeof(HashInt).GetField("_currentValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(score, 15);
            Assert.Equal(15, score.Value);
        }

        class Ping { public int n; }

        [Fact]
        public void QuickCallReachesEachListenerUntilRemoved()
        {
            // The same delegate registered twice is called twice: 2 + 2 = 4.
            int seen = 0;
            System.Action<Ping> listener = p => seen += p.n;
            QuickCall<Ping>.RegisterListener(listener);
            QuickCall<Ping>.RegisterListener(listener);
            QuickCall<Ping>.Invoke(new Ping { n = 2 });
            Assert.Equal(4, seen);
            // One removal drops both registrations, so the next Invoke adds nothing and the count
            // is 0.
            QuickCall<Ping>.RemoveListner(listener);
            QuickCall<Ping>.Invoke(new Ping { n = 2 });
            Assert.Equal(4, seen);
            Assert.Equal(0, QuickCall<Ping>.GetTotalAmountOfListners());
        }
    }
}
