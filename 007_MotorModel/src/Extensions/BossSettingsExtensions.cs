/*
 * Turns boss settings into damage figures: champion damage grows with level to the power 1.4, and
 * unit damage grows linearly with level.
 */
using Motor.Model.Settings;
using System;

namespace Motor.Model.Extensions
{
    public static class BossSettingsExtensions
    {
        public static int GetChampionDamage(this IBossSettings settings, int level)
        {
            // Raises the level to 1.4 and truncates the product; for example, factor 10 at level
            // 10 gives 10 × 25.12, which is 251.
            return (int)(settings.ChampionDamageFactor * Math.Pow(level, 1.4));
        }

        public static int GetUnitDamage(this IBossSettings settings, int rarity, int level)
        {
            // With BossSettings, a rarity that is not listed has factor 0, so the damage is 0 at
            // any level.
            return settings.GetUnitDamageFactor(rarity) * level;
        }

        public static int GetSpellDamage(this IBossSettings settings, int rarity)
        {
            return settings.GetSpellDamageFactor(rarity);
        }
    }
}
