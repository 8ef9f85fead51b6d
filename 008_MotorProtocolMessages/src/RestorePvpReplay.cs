/*
 * Fieldless request message identified only by its constant Id and Name, with a shared Default
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class RestorePvpReplay : Message
	{
        public override int Id { get { return 1380009861; } }


        public override string Name { get { return "RestorePvpReplay"; } }


		#region Default instance


        public static readonly RestorePvpReplay Default = new RestorePvpReplay();


        #endregion
    }
}
