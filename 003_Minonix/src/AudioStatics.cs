/// <summary>
/// Names the game's audio cues as integer values, with Null at zero and the rest numbered
/// consecutively up to 16.
/// </summary>
public enum AudioStatics
{
    Null = 0,
    MenuMusic = 1,
    LoseStinger = 2,
    WinStinger = 3,
    BattleMusic = 4,
    CardSelect = 5,
    CardAdd = 6,
    Click = 7,
    SubPanelSelect = 8,
    Turn = 9,
    PzlBomb = 10,
    MatchCombo = 11,
    MatchBreak = 12,
    ChampionDeath = 13,
    UnitDeath = 14,
    SpellDefault = 15,
    LoadingScreen = 16
}
