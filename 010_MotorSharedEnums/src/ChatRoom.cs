/*
 * Chat rooms a message can belong to: Global (0) or Clan (1).
 */
namespace Motor.Shared.Enums
{
	public enum ChatRoom
	{
		Global,
		Clan,
	}
}
