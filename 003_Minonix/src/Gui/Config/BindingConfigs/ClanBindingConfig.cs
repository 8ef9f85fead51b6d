using Gui.Views.Screens.Clans.ClanInfo;
using Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest;
using Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Commands;
using Gui.Views.Screens.Clans.ClanInfo.ArtifactRequest.Signals;
using Minonix.Client.Gui.Config;
using Minonix.Client.Gui.Config.BindingConfigs;

namespace Gui.Config.BindingConfigs
{
    /// <summary>
    /// The clan's artifact requests: their status in the clan info and the vote for one.
    /// </summary>
    public class ClanBindingConfig : IBindingConfig
    {
        private readonly GuiContext _context;

        public ClanBindingConfig(GuiContext context)
        {
            _context = context;
        }

        public void Bind()
        {
            _context.mediationBinder.Bind<ClanArtifactRequestStatusView>().To<ClanArtifactRequestStatusMediator>();
            _context.commandBinder.Bind<VoteForArtifactSignal>().To<VoteForArtifactCommand>();
        }
    }
}
