/*
 * Empty acknowledgement for BuyDust with only its constant Id and Name and a shared Default
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class BuyDustSuccess : Message
	{
        public override int Id { get { return 427333817; } }


        public override string Name { get { return "BuyDustSuccess"; } }


		#region Default instance


        public static readonly BuyDustSuccess Default = new BuyDustSuccess();


        #endregion
    }
}
