/*
 * Five effect target kinds, explicitly numbered from None at 0 through Mana at 4.
 */
namespace Minonix.Common.Types
{
    public enum SpellEffectTargetType
    {
        None = 0,
        Units = 1,
        Spells = 2,
        Stones = 3,
        Mana = 4
    }
}
