/*
 * Describes one clan boss. It holds an order, an enabled flag, an element colour, the clan points
 * it requires, and its evolve stages, each with its own stats and rewards.
 */
using System.Collections.Generic;
using Motor.Shared.Enums;

namespace Motor.Model
{
    public class ClanBoss
    {
        public int Id { get; set; }
        public int Order { get; set; }
        public bool Enabled { get; set; }
        public int Identifier { get; set; }
        public string Description { get; set; }
        public string Notes { get; set; }
        public ColorType Element { get; set; }

        public int RequiredClanPoints { get; set; }
        public List<ClanBossEvolve> Evolves { get; set; }
    }
}
