/*
 * Request carrying the promo code string under tag 1, with a constant Id and Name and a shared
 * Default.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class UsePromoCode : Message
	{
        public override int Id { get { return 676245856; } }


        public override string Name { get { return "UsePromoCode"; } }


		[ProtoMember(1)]
		public string Code { get; set; }


		#region Default instance


        public static readonly UsePromoCode Default = new UsePromoCode();


        #endregion
    }
}
