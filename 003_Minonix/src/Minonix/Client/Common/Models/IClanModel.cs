/*
 * Declares the client-side clan state. It covers the player's clan info and members, other clan
 * member lists, sent join requests and clan points. It also holds boss progress as active, killed
 * and known-order data and the champions used against bosses. Almost every member is a settable
 * property or a mutable list; ClanBosses is the one get-only collection.
 */
using Motor.Protocol.Messages;
using Common.Models.Clans;
using Minonix.Client.Core;
using Motor.Protocol.Statistics;
using Motor.Shared;

namespace Minonix.Client.Common.Models
{
    public interface IClanModel
    {
        Changeble<double> ClanPoints { get; set; }
        System.Collections.Generic.List<ClanRequestSent> ClanRequestSent { get; set; }
        System.Collections.Generic.List<ClanMemberModel> MyClanMembers { get; set; }
        System.Collections.Generic.List<ClanMemberModel> ClanMembers { get; set; }
        Motor.Protocol.Statistics.ClanInfo MyClanInfo { get; set; }
        System.Collections.Generic.List<ActiveClanBossInfo> ActiveBosses { get; set; }
        System.Collections.Generic.List<int> BossUsedChampions { get; set; }
        System.Collections.Generic.List<KilledClanBossInfo> KilledBosses { get; set; }
        int MaxKnownBossOrder { get; set; }
        System.Collections.Generic.List<ClanBossModel> ClanBosses { get; }

        /// <summary>
        /// The return type is nullable, so an implementation can report no request status for a
        /// clan.
        /// </summary>
        Motor.Shared.Enums.ClanRequestStatus? ClanStatus(ObjectId clanId);
        string GetMemberName(ObjectId id);
        void RemoveClanRequest(ObjectId clanId);
        bool InClanChatNow { get; set; }
        ActiveClanBossInfo ActiveClanBossInfo { get; set; }
        /// <summary>
        /// Takes the same type as the ActiveClanBossInfo property and the items of ActiveBosses.
        /// </summary>
        void UpdateActiveBoss(ActiveClanBossInfo activeBoss);
    }
}
