/*
 * Empty acknowledgement for SetCharacterName with a constant Id and Name and a shared Default
 * instance.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class SetCharacterNameSuccess : Message
	{
        public override int Id { get { return 765153089; } }


        public override string Name { get { return "SetCharacterNameSuccess"; } }


        #region Default instance


        public static readonly SetCharacterNameSuccess Default = new SetCharacterNameSuccess();


        #endregion
    }
}
