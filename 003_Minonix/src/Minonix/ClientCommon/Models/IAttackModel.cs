/*
 * Attack model with a settable Atk and a read-only CriticalHit, both integers.
 */
namespace Minonix.ClientCommon.Models
{
    public interface IAttackModel
    {
        int Atk { get; set; }

        int CriticalHit { get; }
    }
}
