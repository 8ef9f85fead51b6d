/*
 * Message that carries a notification type code in protobuf field 1. It has one prebuilt shared
 * instance per type, so senders can reuse them instead of building new objects.
 */
using System;
using ProtoBuf;

namespace Motor.Protocol.Messages
{			
	[ProtoContract]			
	public partial class UserNotificationResponse : Message
	{
		[ProtoMember(1)]
		public NotificationType Type { get; set; }
		
		public static readonly UserNotificationResponse Default = new UserNotificationResponse ();
		/// <summary>
		/// Values run from EnergyAsked 0 to ClanBossDefeated 4 by position. Receivers decode the
		/// number, so new types must go at the end.
		/// </summary>
		public enum NotificationType
		{
			EnergyAsked,
			EnergyGiven,
			GiftReceived,
			WorldBossDefeated,
			ClanBossDefeated,
		}
		/// <summary>
		/// These are shared statics. Readonly guards only the reference, so changing Type on one
		/// alters it for all users.
		/// </summary>
		public static readonly UserNotificationResponse EnergyAsked = new UserNotificationResponse () { Type = NotificationType.EnergyAsked };
		public static readonly UserNotificationResponse EnergyGiven = new UserNotificationResponse () { Type = NotificationType.EnergyGiven };
		public static readonly UserNotificationResponse GiftReceived = new UserNotificationResponse () { Type = NotificationType.GiftReceived };
		public static readonly UserNotificationResponse WorldBossDefeated = new UserNotificationResponse () { Type = NotificationType.WorldBossDefeated };
		public static readonly UserNotificationResponse ClanBossDefeated = new UserNotificationResponse () { Type = NotificationType.ClanBossDefeated };
		public override int Id { get { return 1123986506; } } 
		public override string Name { get { return "UserNotificationResponse"; } }
	}	
}
