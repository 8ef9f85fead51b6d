/*
 * Names the emotions players can send; None comes first, so it is the default value.
 */
namespace Minonix.Client.Battle.Emotions
{
    public enum Emotion
    {
        None,
        Angry,
        Laugh,
        Sad,
        GoodJob,
        Greetings,
        WellPlayed,
        Wow,
        Thanks,
        Oops,
        GoodGame
    }
}
