/*
 * Carries a list of ActiveOffer entries under protobuf tag 1, with a constant type Id and Name and
 * one shared Default instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class ActiveOffersUpdated : Message
	{
        public override int Id { get { return 1554307316; } }


        public override string Name { get { return "ActiveOffersUpdated"; } }


		[ProtoMember(1)]
		public System.Collections.Generic.List<ActiveOffer> ActiveOffers { get; set; }


		#region Default instance


        public static readonly ActiveOffersUpdated Default = new ActiveOffersUpdated();


        #endregion
    }
}
