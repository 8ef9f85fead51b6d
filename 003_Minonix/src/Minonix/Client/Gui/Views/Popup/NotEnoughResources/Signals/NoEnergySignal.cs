using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.NotEnoughResources.Signals
{
	/// <summary>
	/// Call requesting a popup to be shown that suggests a refill of the player's energy
	/// </summary>
	public sealed class NoEnergySignal : Signal<NotEnoughEnergyData>
	{
	}
}
