/*
 * Fieldless message with only a constant Id and Name and one shared Default instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class Ping : Message
	{
        public override int Id { get { return 1939528493; } }


        public override string Name { get { return "Ping"; } }


		#region Default instance


        public static readonly Ping Default = new Ping();


        #endregion
    }
}
