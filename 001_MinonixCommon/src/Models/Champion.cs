/*
 * Data holder for a champion definition, implementing IChampion, with a copying constructor that
 * takes all six properties from another IChampion.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Models
{
    public class Champion : IChampion
    {
        public Champion() { }

        public Champion(IChampion champion)
        {
            Id = champion.Id;
            Name = champion.Name;
            Identifier = champion.Identifier;
            Description = champion.Description;
            Type = champion.Type;
            MaxLevel = champion.MaxLevel;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Identifier is an int here, unlike the string Identifier of Quest, Spell and Artifact.
        /// </summary>
        public int Identifier { get; set; }

        public string Type { get; set; }

        public string Description { get; set; }

        public int MaxLevel { get; set; }
    }
}
