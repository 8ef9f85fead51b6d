/*
 * Request carrying the desired name string as Value under tag 1; a null Value is not written.
 */
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class SetCharacterName : Message
	{
        public override int Id { get { return 1463020086; } }


        public override string Name { get { return "SetCharacterName"; } }


		[ProtoMember(1)]
		public string Value { get; set; }


		#region Default instance


        public static readonly SetCharacterName Default = new SetCharacterName();


        #endregion
    }
}
