/*
 * Holds a protocol Hash string that the static constructor assigns once.
 */
namespace Motor.Protocol.Messages
{
	public static class MessageProtocol
	{
		static MessageProtocol()
		{
			Hash = "v0001/24651940547D019D610EF5B545E56498579EC3CF89693547510430FC83D751FB";
		}


		public static string Hash { get; private set; }
	}
}
