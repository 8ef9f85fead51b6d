/*
 * Client login request carrying character and ticket ObjectIds, a OneSignalPlayerId, platform and
 * client versions, device details, timezone, locale and a friends count under protobuf tags 1 to
 * 10.
 */
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class Login : Message
	{
        public override int Id { get { return 678271418; } }


        public override string Name { get { return "Login"; } }


		[ProtoMember(1)]
		public ObjectId CharacterId { get; set; }


		[ProtoMember(2)]
		public ObjectId Ticket { get; set; }


		[ProtoMember(3)]
		public ObjectId OneSignalPlayerId { get; set; }


		[ProtoMember(4)]
		public string PlatformVersion { get; set; }


		[ProtoMember(5)]
		public string ClientVersion { get; set; }


		[ProtoMember(6)]
		public string DeviceId { get; set; }


		[ProtoMember(7)]
		public string DeviceName { get; set; }


		[ProtoMember(8)]
		public string Timezone { get; set; }


		[ProtoMember(9)]
		public string Locale { get; set; }


		/// <summary>
		/// The tags are the wire identity: renaming a property is harmless, but renumbering breaks
		/// peers built against these numbers.
		/// </summary>
		[ProtoMember(10)]
		public int FbGameFriendsCount { get; set; }


		#region Default instance


        public static readonly Login Default = new Login();


        #endregion
    }
}
