using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;

namespace Braredex.Console.Commands
{
    /// <summary>
    /// Opens the rate-us popup as on a first try.
    /// </summary>
    public class ShowRateUsPopupCommand : ConsoleCommand
    {
        public ShowRateUsPopupCommand() : base("RateUsPopup")
        {
        }

        public override void Execute()
        {
            ViewManager.Instance.AddView("RateUsPopup", new RateUsPopupVo(false));
        }
    }
}
