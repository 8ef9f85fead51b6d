/*
 * Declares how clan badges are produced, either at random or from clan info, and turned into
 * views.
 */
using Motor.Protocol.Messages;
using Motor.Protocol.Statistics;

namespace Minonix.Client.Gui.Views.ClanBadges
{
	public interface IBadgeFactory
	{
		Badge GetRandomBadge();
		Badge GetBadge(ClanInfo clanInfo);
		BadgeView GetBadgeView(Badge badge);
		BadgeView GetBadgeView(ClanLogoInfo clanLogoInfo);
	}
}
