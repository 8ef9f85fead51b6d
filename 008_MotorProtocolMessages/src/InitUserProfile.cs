/*
 * Fieldless request message with only its constant Id and Name and a shared Default instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class InitUserProfile : Message
	{
        public override int Id { get { return 837031584; } }


        public override string Name { get { return "InitUserProfile"; } }


		#region Default instance


        public static readonly InitUserProfile Default = new InitUserProfile();


        #endregion
    }
}
