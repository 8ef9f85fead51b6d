/*
 * On start, registers the GUI navigation service, creates an asset manager and sets the
 * asset-bundle platform folder.
 */
using Minonix.Client.Common;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui;
using Minonix.Client.Gui.Config;
using Minonix.Client.Network;
using Minonix.Client.Statics;
using Motor.Protocol.Authentication;
using UnityEngine;

namespace Minonix.Client.Test
{
    public class InitEnvironment : MonoBehaviour
    {
        private void Start()
        {
            var guiContext = GuiBootstrap.Instance.GuiContext;
            guiContext.RegisterNavigationService();
            var assetManager = new HeroesAssetManager();

            // Later asset-bundle lookups use this folder for HD assets.
            AssetBundlesStatics.Platform = "hd/";
        }


    }
}
