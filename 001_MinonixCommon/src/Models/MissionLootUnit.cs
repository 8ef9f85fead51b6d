/*
 * Pairs a UserUnit with a drop chance and amount; the constructor just stores its three arguments,
 * the unit by reference.
 */
namespace Minonix.Common.Models
{
    public class MissionLootUnit
    {
        public MissionLootUnit() { }

        public MissionLootUnit(UserUnit unit, int dropChance, int amount)
        {
            Unit = unit;
            DropChance = dropChance;
            Amount = amount;
        }

        public UserUnit Unit { get; set; }

        public int DropChance { get; set; }

        public int Amount { get; set; }
    }
}
