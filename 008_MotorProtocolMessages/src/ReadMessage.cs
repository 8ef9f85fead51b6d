/*
 * Request listing ObjectIds under repeated tag 1; a null or empty list sends no ids.
 */
using System.Collections.Generic;
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	[ProtoContract]
	public class ReadMessage : Message
	{
        public override int Id { get { return 1321034069; } }


        public override string Name { get { return "ReadMessage"; } }


		[ProtoMember(1)]
		public List<ObjectId> MessageIds { get; set; }


		#region Default instance


        public static readonly ReadMessage Default = new ReadMessage();


		#endregion
	}
}
