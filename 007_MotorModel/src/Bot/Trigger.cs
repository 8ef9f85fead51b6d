namespace Motor.Model.Bot
{
    /// <summary>
    /// Battle events a bot reacts to.
    /// </summary>
    public enum Trigger
    {
        BattleStart,
        BattleEnd,
        PlayerSkipsTurn,
        OpponentCardPlayed,
        LeaderReceivesDamage,
        OpponentLeaderReceivesDamage,
        CompanionDies,
        OpponentCompanionDies,
        OpponentTriggersAngry,
        OpponentTriggersLaugh,
        OpponentTriggersSad,
        OpponentTriggersGoodJob,
        OpponentTriggersGreetings,
        OpponentTriggersWellPlayed,
        OpponentTriggersWow,
        OpponentTriggersThanks,
        OpponentTriggersOops,
        OpponentTriggersGoodGame
    }
}
