/*
 * Logs that it ran and, only outside the Unity editor, starts Unity crash reporting with the
 * build's bundle version name and the device id from the injected app.
 */
using strange.extensions.command.impl;
using JetBrains.Annotations;
using UnityEngine.CrashLog;
using UnityEngine;
using Minonix.Client.Core;
using Minonix.Utils.Logger;

namespace Minonix.Client.Gui.Controllers
{
    public class GuiStartCommand : Command
    {
        [UsedImplicitly] [Inject] public IApp App { get; private set; }

        public override void Execute()
        {
            LogService.Log(this, "Gui Start Command");
            if (!Application.isEditor)
                CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID", App.BuildInfo.BundleVersionName, App.UserData.DeviceData.DeviceId);
        }
    }
}
