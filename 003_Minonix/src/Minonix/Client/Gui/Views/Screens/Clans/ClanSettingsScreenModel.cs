/*
 * Carries the clan info being edited and an optional badge that overrides the clan's stored logo.
 */
using Minonix.Client.Gui.Views.ClanBadges;
using Motor.Protocol.Statistics;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
    public class ClanSettingsScreenModel
    {
        public global::Motor.Protocol.Statistics.ClanInfo ClanInfo { get; set; }
        public Badge Badge { get; set; }
    }
}
