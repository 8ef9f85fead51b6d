/*
 * Opens the DefeatClanBossRewardPopup view only when the user has pending clan boss rewards; with
 * none, the command releases itself and returns without opening anything.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using JetBrains.Annotations;


namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public class ShowDefeatClanBossRewardPopupCommand : strange.extensions.command.impl.Command
    {
        #region Variable

        [Inject]
        [UsedImplicitly]
        public IApp App { get; private set; }
        
        [Inject]
        [UsedImplicitly]
        public IViewManager ViewManager { get; private set; }

        #endregion
        public override void Execute()
        {
            if (App.UserInfo.ClanBossRewardInfo.Count == 0)
            {
                // Release ends the command at once because there is nothing to show.
                Release();
                return;
            }
            
            ViewManager.AddView("DefeatClanBossRewardPopup", null);
        }
    }
}
