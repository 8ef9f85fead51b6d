/*
 * Data handed to the disband popup: the clan info is fixed at construction and supplies the badge
 * logo, while Name and IsDebug are freely settable.
 */
using Minonix.Client.Gui.Services;
using JetBrains.Annotations;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
	[UsedImplicitly]
	public class DismissClanPopupViewModel : IValueObject
	{
		public readonly global::Motor.Protocol.Statistics.ClanInfo ClanInfo;

		public DismissClanPopupViewModel(global::Motor.Protocol.Statistics.ClanInfo clanInfo)
		{
			ClanInfo = clanInfo;
		}

		public string Name { get; set; }
		public bool IsDebug { get; set; }
	}
}
