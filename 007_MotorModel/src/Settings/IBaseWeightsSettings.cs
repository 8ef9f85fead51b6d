namespace Motor.Model.Settings
{
    /// <summary>
    /// Base stat values, their growth per level and the rarity table.
    /// </summary>
    public interface IBaseWeightsSettings
    {
        int HpBase { get; }
        int HpModifier { get; }
        int DamageBase { get; }
        int DamageModifier { get; }
        int ReviveBase { get; }
        int ReviveModifier { get; }
        IRarity GetRarity(int order);
    }
}
