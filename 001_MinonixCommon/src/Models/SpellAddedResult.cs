/*
 * Result pairing a UserSpell with an integer Dust amount.
 */
namespace Minonix.Common.Models
{
    public class SpellAddedResult
    {
        public UserSpell Spell { get; set; }

        public int Dust { get; set; }
    }
}
