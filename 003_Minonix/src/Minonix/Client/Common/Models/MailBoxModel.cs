/*
 * Keeps the client's list of mail box entries and sends a change notice after each mutation. Both
 * AddValue overloads and RemoveFromMailBox end in NotificateSubscriber, which copies the list size
 * into MailBoxValuesCount and fires the mail box publisher. The count therefore matches the list
 * only when the list is changed through these methods, not through the public setter. The query
 * properties build a fresh list on every read.
 */
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.Popup.MailBox;
using Minonix.Client.Notifications;
using Motor.Shared;

namespace Minonix.Client.Common.Models
{
	public class MailBoxModel : IMailBoxModel
	{
		public MailBoxModel()
		{
			MailBoxValues = new List<MailBoxVo>();
		}

		public int MailBoxValuesCount { get; set; }

		public List<MailBoxVo> MailBoxValues { get; set; }

		public List<ObjectId> CharacterIdsWithoutSocialId
		{
			get
			{
				return
					(from m in MailBoxValues where m.CharacterId != ObjectId.Empty && string.IsNullOrEmpty(m.FbId) select m.CharacterId).
						ToList();
			}
		}

		public List<ObjectId> ClanRequestsCharacterIds
		{
			get
			{
				return
       				 (from m in MailBoxValues where m.CharacterId != ObjectId.Empty && m.Type == MailBoxType.ClanRequest select m.CharacterId).
						ToList();
			}
		}

		public List<MailBoxVo> ClanRequests
		{
			get
			{
				var values = MailBoxValues.Where(t => t.Type == MailBoxType.ClanRequest);
				return values.ToList();
			}

		}

		public void AddValue(List<MailBoxVo> values)
		{
			MailBoxValues.Clear();
			MailBoxValues.AddRange(values);
			NotificateSubscriber();
		}

		public void AddValue(MailBoxVo values)
		{
			// Duplicates are judged by MailBoxVo equality. The notice is sent even when nothing is
			// added.
			if (!MailBoxValues.Contains(values))
			{
				MailBoxValues.Add(values);
			}
			NotificateSubscriber();
		}

		public void RemoveFromMailBox(ObjectId id)
		{
			for (int i = 0; i < MailBoxValues.Count; i++)
			{
				if (MailBoxValues[i].Id == id)
				{
					MailBoxValues.RemoveAt(i);
				}
			}


			NotificateSubscriber();
		}

		private void NotificateSubscriber()
		{
			MailBoxValuesCount = MailBoxValues.Count;
			NewsNotification.MailBoxMessagesPublisher.Instance.Notificate();
		}
	}
}
