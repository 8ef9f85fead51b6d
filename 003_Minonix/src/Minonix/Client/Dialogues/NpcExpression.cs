/*
 * Facial expressions that a dialogue NPC can show.
 */
namespace Minonix.Client.Dialogues
{
	public enum NpcExpression
    {
        Frustrated,
        Happy,
        Sad,
        Angry,
        Suprised,
        Thinking,
        Cheerful
    }
}
