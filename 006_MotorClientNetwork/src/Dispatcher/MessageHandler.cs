using Motor.Protocol.Messages;

namespace Motor.Client.Network.Dispatcher
{
	/// <summary>
	/// Contravariant in T, so a handler taking a base message type can serve a derived one.
	/// </summary>
	public delegate void MessageHandler<in T>(MotorClient sender, T message)
		where T : IMessage;
}
