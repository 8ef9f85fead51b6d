/*
 * Fieldless message whose Id and Name are constants, with Default as a single shared instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class Pong : Message
	{
        public override int Id { get { return 181283115; } }


        public override string Name { get { return "Pong"; } }


		#region Default instance


        public static readonly Pong Default = new Pong();


        #endregion
    }
}
