/*
 * Defines a unit record with its element, type, champion bindings, sounds and evolve stages;
 * GetEvolve picks a stage by its Order.
 */
using System.Collections.Generic;
using System.Linq;
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class Unit : IUnit
    {
        public int Id { get; set; }
        public int Identifier { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public ColorType Element { get; set; }
        public UnitType Type { get; set; }
        public List<Evolve> Evolves { get; set; }
        public List<int> BindToChampions { get; set; } 

        public string HitSoundId { get; set; }

        public string AttackSoundId { get; set; }

        public IUnitEvolve GetEvolve(int order)
        {
            // Returns the first stage whose Order matches, or null when none does; a null Evolves
            // list throws ArgumentNullException.
            return Evolves.FirstOrDefault(c => c.Order == order);
        }
    }
}
