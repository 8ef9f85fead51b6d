using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Config
{
    /// <summary>
    /// MVCS context whose commands are bound to signals. Its owner starts and launches it; Launch
    /// dispatches StartSignal.
    /// </summary>
    public class SignalContext : MVCSContext
    {
        public SignalContext(MonoBehaviour contextView)
            : base(contextView, ContextStartupFlags.MANUAL_MAPPING | ContextStartupFlags.MANUAL_LAUNCH)
        {
        }

        public SignalContext(MonoBehaviour contextView, bool autoMapping) : base(contextView, autoMapping)
        {
        }

        public override void Launch()
        {
            base.Launch();
            injectionBinder.GetInstance<StartSignal>().Dispatch();
        }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            injectionBinder.Unbind<ICommandBinder>();
            injectionBinder.Bind<ICommandBinder>().To<SignalCommandBinder>().ToSingleton();
        }
    }
}
