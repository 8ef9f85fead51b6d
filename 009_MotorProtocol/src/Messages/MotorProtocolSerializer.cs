using System;
using System.IO;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
	/// <summary>
	/// Writes and reads message bodies as protobuf, by the message's runtime type.
	/// </summary>
	public class MotorProtocolSerializer
	{
		public void Serialize(Stream stream, IMessage message)
		{
			Serializer.NonGeneric.Serialize(stream, message);
		}

		public IMessage Deserialize(Stream stream, Type type)
		{
			return (IMessage) Serializer.NonGeneric.Deserialize(type, stream);
		}
	}
}
