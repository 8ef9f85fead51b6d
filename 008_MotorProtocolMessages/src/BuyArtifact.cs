/*
 * Request message naming an artifact by ArtifactId and a quantity in Amount, serialized by
 * protobuf-net under tags 1 and 2.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class BuyArtifact : Message
	{
        public override int Id { get { return 1574295902; } }


        public override string Name { get { return "BuyArtifact"; } }


		[ProtoMember(1)]
		public int ArtifactId { get; set; }


		[ProtoMember(2)]
		public int Amount { get; set; }


		#region Default instance


        public static readonly BuyArtifact Default = new BuyArtifact();


        #endregion
    }
}
