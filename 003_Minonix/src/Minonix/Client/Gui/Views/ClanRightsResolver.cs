using Motor.Shared.Enums;

namespace Minonix.Client.Gui.Views
{
    /// <summary>
    /// What a clan member may do with his rights (Member, Officer, Leader in rising order).
    /// </summary>
    public static class ClanRightsResolver
    {
        /// <summary>
        /// Only the leader changes the clan's settings.
        /// </summary>
        public static bool CanAdmin(this ClanRights rights)
        {
            return rights == ClanRights.Leader;
        }

        /// <summary>
        /// Officers and the leader may kick members of lower rights.
        /// </summary>
        public static bool CanKick(this ClanRights rights, ClanRights memberRights)
        {
            return rights != ClanRights.Member && rights > memberRights;
        }

        public static bool CanOpenBoss(this ClanRights rights)
        {
            return rights != ClanRights.Member;
        }
    }
}
