/*
 * Empty acknowledgement for UsePromoCode with a constant Id and Name and one shared Default
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class UsePromoCodeSuccess : Message
	{
        public override int Id { get { return 1924153818; } }


        public override string Name { get { return "UsePromoCodeSuccess"; } }


		#region Default instance


        public static readonly UsePromoCodeSuccess Default = new UsePromoCodeSuccess();


        #endregion
    }
}
