namespace Motor.Model.Bot
{
    /// <summary>
    /// Same values as the battle emotions, plus Custom for a text of the bot's own.
    /// </summary>
    public enum EmotionType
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
        GoodGame,
        Custom,
        CustomEmotionKey = Custom
    }
}
