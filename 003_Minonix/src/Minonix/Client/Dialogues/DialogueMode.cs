/*
 * The ways a dialogue can be shown: as comic panels or in a window.
 */
namespace Minonix.Client.Dialogues
{
    public enum DialogueMode
    {
        Comics,
        Window,
    }
}
