/*
 * Empty acknowledgement for BuyArtifact: no fields, only its constant Id and Name and a shared
 * Default instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class BuyArtifactSuccess : Message
	{
        public override int Id { get { return 1934586993; } }


        public override string Name { get { return "BuyArtifactSuccess"; } }


		#region Default instance


        public static readonly BuyArtifactSuccess Default = new BuyArtifactSuccess();


        #endregion
    }
}
