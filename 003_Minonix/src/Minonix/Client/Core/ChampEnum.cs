/*
 * Gives champions fixed integer values, with None at zero.
 */
namespace Minonix.Client.Core
{
    public enum ChampEnum
    {
        None = 0,
        Warrior = 107,
        Wizard = 108,
        Warlock = 143,
        Priest = 144
    }
}
