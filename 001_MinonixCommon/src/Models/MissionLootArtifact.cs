/*
 * A possible artifact reward of a mission: artifact id, drop chance and amount, copied field by
 * field from any IMissionLootArtifact.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class MissionLootArtifact : IMissionLootArtifact
    {
        public MissionLootArtifact() { }

        public MissionLootArtifact(IMissionLootArtifact artifact)
        {
            Id = artifact.Id;
            DropChance = artifact.DropChance;
            Amount = artifact.Amount;
        }

        public int Id { get; set; }

        public int DropChance { get; set; }

        public int Amount { get; set; }
    }
}
