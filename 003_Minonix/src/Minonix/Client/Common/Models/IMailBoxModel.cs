/*
 * Holds mailbox entries and, separately, clan request entries, plus character id lists. Entries
 * are added one at a time or as a list and are removed by ObjectId.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.MailBox;
using Motor.Shared;

namespace Minonix.Client.Common.Models
{
    public interface IMailBoxModel
    {
        List<MailBoxVo> MailBoxValues { get; }
        /// <summary>
        /// Settable on its own, so its value can differ from MailBoxValues.Count.
        /// </summary>
        int MailBoxValuesCount { get; set; }
        List<ObjectId> CharacterIdsWithoutSocialId { get; }
        List<ObjectId> ClanRequestsCharacterIds { get; }
        List<MailBoxVo> ClanRequests { get; }
        void AddValue(List<MailBoxVo> values);
        void AddValue(MailBoxVo values);
        void RemoveFromMailBox(ObjectId id);
    }
}
