/*
 * Two unit states, explicitly numbered: Stun at 0 and Poison at 1.
 */
namespace Minonix.Common.Types
{
    public enum UnitState
    {
        Stun = 0,
        Poison = 1
    }
}
