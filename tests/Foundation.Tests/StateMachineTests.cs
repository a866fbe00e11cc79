/*
 * Builds a three-state machine by hand and posts events to it. The edge out of the initial state
 * fires only on an event with the same name, and the next edge is guarded by a predicate over a
 * captured flag. The trace records exit, edge and entry actions in the order the machine runs
 * them.
 */
using System.Collections.Generic;
using FiniteStateMachine;
using Predicate;
using Xunit;

namespace Foundation.Tests
{
    public class StateMachineTests
    {
        private class NamedEvent : BaseEvent
        {
            public NamedEvent(string name) : base(name) { }
        }

        [Fact]
        public void TriggeredEdgeFiresOnItsEventThenGuardedEdgeReachesTheFinalState()
        {
            List<string> trace = new List<string>();
            bool ready = false;
            StateMachine machine = new StateMachine();
            InitialState start = new InitialState("start", delegate { trace.Add("exit start"); });
            BaseState waiting = new BaseState("waiting", delegate { trace.Add("enter waiting"); }, null);
            FinalState end = new FinalState("end", delegate { trace.Add("enter end"); });
            start.AddEdge(waiting, new NamedEvent("go"), delegate { trace.Add("go"); });
            waiting.AddEdge(end, new MemFunc1(delegate { return ready; }), null);
            machine.Add(start);
            machine.Add(waiting);
            machine.Add(end);

            machine.PostEvent(new NamedEvent("other"));
            Assert.Empty(trace);
            Assert.False(machine.Stopped());

            machine.PostEvent(new NamedEvent("go"));
            // A transition runs the source state's exit action, then the edge action, then the
            // target state's entry action.
            Assert.Equal(new[] { "exit start", "go", "enter waiting" }, trace);
            Assert.False(machine.Stopped());

            ready = true;
            // The guard reads ready when it is evaluated, so setting the flag before
            // PostEvent(null) lets the guarded edge fire without an event. Entering the final
            // state stops the machine.
            machine.PostEvent(null);
            Assert.Equal("enter end", trace[trace.Count - 1]);
            Assert.True(machine.Stopped());
        }
    }
}
