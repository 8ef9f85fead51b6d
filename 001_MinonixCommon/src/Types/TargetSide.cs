/*
 * Three sides: Enemy at 0, Friend at 1 and Any at 2, so the default is Enemy.
 */
namespace Minonix.Common.Types
{
    public enum TargetSide
    {
        Enemy,
        Friend,
        Any
    }
}
