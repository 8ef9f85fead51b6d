/*
 * Characters that can take part in dialogues; None is the zero default.
 */
namespace Minonix.Client.Dialogues
{
    public enum Character
    {
        None,
        TheOldGuide,
        DuralExWarrior,
        SilthanKal,
        Norfred,
        Hero,
    }
}
