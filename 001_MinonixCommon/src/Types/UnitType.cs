/*
 * Two unit kinds, Regular at 0 and EnemyOnly at 1, so the default is Regular.
 */
namespace Minonix.Common.Types
{
    public enum UnitType
    {
        Regular,
        EnemyOnly
    }
}
