using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Core.StateMachine;
using Minonix.Client.Gui.Config;
using Minonix.Client.Utils.ActionQueue;
using strange.extensions.command.impl;
using strange.extensions.context.impl;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    public class CoreTests
    {
        public enum Step { First, Second, Done }

        private class RecordingState : State<Step>
        {
            private readonly List<string> _log;
            private readonly string _name;

            public RecordingState(List<string> log, string name)
            {
                _log = log;
                _name = name;
            }

            protected override void OnInitialize() { _log.Add(_name + " in"); }
            public override void Execute(float deltaTime) { _log.Add(_name + " run"); }
            public override void Terminate() { _log.Add(_name + " out"); }
        }

        [Fact]
        public void StateMachineLeavesOneStateBeforeEnteringTheNext()
        {
            var log = new List<string>();
            var machine = new StateMachine<Step>(null);
            machine.AddState(Step.First, new RecordingState(log, "a"));
            machine.AddState(Step.Second, new RecordingState(log, "b"));

            machine.Transition(Step.First);
            machine.Update();
            machine.Transition(Step.Second);
            machine.Transition(Step.Done);
            machine.Update();

            Assert.Equal(new[] { "a in", "a run", "a out", "b in", "b out" }, log);
            Assert.Equal(Step.Done, machine.CurrentState);
        }

        public class Probe : MonoSingleton<Probe>
        {
        }

        [Fact]
        public void MonoSingletonKeepsASingleInstance()
        {
            EngineLoop.Reset();
            var first = Probe.Instance;
            new GameObject("copy").AddComponent<Probe>();
            EngineLoop.RunFrame();

            Assert.Same(first, Probe.Instance);
            Assert.Single(Object.FindObjectsOfType<Probe>());
        }

        private class StepAction : Minonix.Client.Utils.ActionQueue.Action
        {
            private readonly List<string> _log;
            private readonly string _name;
            private readonly bool _succeeds;

            public StepAction(List<string> log, string name, bool succeeds) : base(null)
            {
                _log = log;
                _name = name;
                _succeeds = succeeds;
            }

            protected override void OnExecute()
            {
                _log.Add(_name);
                if (_succeeds)
                {
                    Complete();
                }
            }
        }

        [Fact]
        public void ActionQueueRunsInOrderAndStopsAtAFailure()
        {
            var log = new List<string>();
            var done = false;
            var queue = new ActionQueue();
            queue.Add(new StepAction(log, "a", true));
            queue.Add(new StepAction(log, "b", true));
            queue.Start(() => done = true);
            Assert.Equal(new[] { "a", "b" }, log);
            Assert.True(done);

            log.Clear();
            done = false;
            queue = new ActionQueue();
            queue.Add(new StepAction(log, "a", false));
            queue.Add(new StepAction(log, "b", true));
            queue.Start(() => done = true);
            Assert.Equal(new[] { "a" }, log);
            Assert.False(done);
        }

        public class StartProbeCommand : Command
        {
            public static int Runs;

            public override void Execute()
            {
                Runs++;
            }
        }

        private class ProbeContext : SignalContext
        {
            public ProbeContext(MonoBehaviour view) : base(view)
            {
            }

            protected override void mapBindings()
            {
                base.mapBindings();
                injectionBinder.Bind<StartSignal>().ToSingleton();
                commandBinder.Bind<StartSignal>().To<StartProbeCommand>();
            }
        }

        [Fact]
        public void SignalContextRunsTheStartCommandOnLaunch()
        {
            EngineLoop.Reset();
            StartProbeCommand.Runs = 0;
            var view = new GameObject("context").AddComponent<ContextView>();
            var context = new ProbeContext(view);
            context.Start();
            Assert.Equal(0, StartProbeCommand.Runs);

            context.Launch();
            Assert.Equal(1, StartProbeCommand.Runs);
        }
    }
}
