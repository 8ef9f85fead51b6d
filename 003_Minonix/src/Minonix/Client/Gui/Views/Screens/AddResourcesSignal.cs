using Minonix.Client.Market.BuySuccessActions;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Screens
{
    /// <summary>
    /// Carries what to do now that the missing resources were bought.
    /// </summary>
    public class AddResourcesSignal : Signal<NotEnoughResourcesActionType>
    {
    }
}
