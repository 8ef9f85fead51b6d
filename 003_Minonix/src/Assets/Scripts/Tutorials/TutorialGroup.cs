namespace Assets.Scripts.Tutorials
{
    /// <summary>
    /// Tutorial groups in the order the player meets them. The values are stored on the server as
    /// a comma-separated progress string, so new groups go at the end.
    /// </summary>
    public enum TutorialGroup
    {
        SessionOne,
        StartFirstMission,
        SessionThree,
        StartSecondMission,
        WorldMap,
        ChestReward,
        EnterToFirstBattle,
        DeckGuardian,
        Upgrade,
        Evolve,
        DeckSpell,
        Obelisk,
        PvpTutorial,
        ReplayMission,
        EvolveUnit
    }
}
