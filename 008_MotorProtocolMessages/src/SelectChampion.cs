/*
 * Request naming the new champion id and, optionally, the old one.
 */
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class SelectChampion : Message
	{
        public override int Id { get { return 1958795851; } }


        public override string Name { get { return "SelectChampion"; } }


		[ProtoMember(1)]
		public int NewChampionId { get; set; }


		/// <summary>
		/// This is nullable: when it is null, protobuf-net writes no tag 2, so the receiver also
		/// sees null.
		/// </summary>
		[ProtoMember(2)]
		public int? OldChampionId { get; set; }


		#region Default instance


        public static readonly SelectChampion Default = new SelectChampion();


        #endregion
    }
}
