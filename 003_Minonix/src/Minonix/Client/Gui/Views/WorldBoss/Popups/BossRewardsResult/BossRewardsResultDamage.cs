/*
 * Immutable record of one damage source after a boss fight. It holds the object id, the damage
 * dealt and whether that id is a spell or a unit.
 */
namespace Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsResult
{
    using Motor.Shared;

    public class BossRewardsResultDamage
    {
        /// <summary>
        /// IsSpell decides which user dictionary the id is looked up in later, spells or units.
        /// </summary>
        public BossRewardsResultDamage(ObjectId id, float damage, bool isSpell)
        {
            Id = id;
            Damage = damage;
            IsSpell = isSpell;
        }

        public ObjectId Id { get; private set; }

        public float Damage { get; private set; }

        public bool IsSpell { get; private set; }
    }
}
