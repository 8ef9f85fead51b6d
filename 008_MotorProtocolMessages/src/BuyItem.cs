/*
 * Request message choosing a package by integer PackageId under protobuf tag 1, with a constant Id
 * and Name.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class BuyItem : Message
	{
        public override int Id { get { return 211322113; } }


        public override string Name { get { return "BuyItem"; } }


		[ProtoMember(1)]
		public int PackageId { get; set; }


		#region Default instance


        public static readonly BuyItem Default = new BuyItem();


        #endregion
    }
}
