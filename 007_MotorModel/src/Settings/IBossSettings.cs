namespace Motor.Model.Settings
{
    /// <summary>
    /// The boss damage factors that BossSettingsExtensions computes from.
    /// </summary>
    public interface IBossSettings
    {
        int ChampionDamageFactor { get; }
        int GetUnitDamageFactor(int rarity);
        int GetSpellDamageFactor(int rarity);
    }
}
