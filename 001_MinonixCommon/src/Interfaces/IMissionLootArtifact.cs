/*
 * Loot entry contract: an artifact Id with DropChance and Amount integers.
 */
namespace Minonix.Common.Interfaces
{
    public interface IMissionLootArtifact
    {
        int Id { get; set; }

        int DropChance { get; set; }

        int Amount { get; set; }
    }
}
