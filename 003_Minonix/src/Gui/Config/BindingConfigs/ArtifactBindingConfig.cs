using Gui.Views.Popup.ArtifactRequestPopup;
using Minonix.Client.Gui.Config;
using Minonix.Client.Gui.Config.BindingConfigs;

namespace Gui.Config.BindingConfigs
{
    /// <summary>
    /// Artifact requests: the request popup and the popup of the artifacts one can ask for.
    /// </summary>
    public class ArtifactBindingConfig : IBindingConfig
    {
        private readonly GuiContext _context;

        public ArtifactBindingConfig(GuiContext context)
        {
            _context = context;
        }

        public void Bind()
        {
            _context.mediationBinder.Bind<ArtifactRequestView>().To<ArtifactRequestMediator>();
            _context.mediationBinder.Bind<AvailableArtifactView>().To<AvailableArtifactMediator>();
        }
    }
}
