/*
 * Turns one evolve stage of a clan boss definition into a GameChampion. Attack, critical hit,
 * name, HP and skills come from the stage, while id, identifier, description, element, required
 * clan points and order come from the boss.
 */
using Minonix.Client.Common.Models.Stats;
using Minonix.ClientCommon.Models;
using Motor.Shared.Enums;
using Motor.Protocol.Messages;
using System.Linq;
using Motor.Model;
using UserStatsInfo = Minonix.Client.Common.Models.Stats.UserStatsInfo;

namespace Minonix.Client.Common.Models
{
    public class ClanGameChampion : GameChampion, IAttackModel
    {
        public ClanGameChampion(ClanBoss boss, int evolve)
        {
            // evolve is a zero-based index into Evolves, and CurrentEvolve stores it one-based, so
            // evolve 0 gives 1.
            var bossEvolve = boss.Evolves[evolve];
            // Sorts the stage's own skill list in place by Order, so PermanentSkills lists skill
            // ids in that order.
            bossEvolve.Skills.Sort((UnitSkill skill, UnitSkill unitSkill) => skill.Order.CompareTo(unitSkill.Order));
            var  skills = bossEvolve.Skills.ConvertAll(input => input.SkillId);
            PermanentSkills = skills;
            CriticalHit = bossEvolve.CriticalHit;
            Atk = bossEvolve.Atk;
            Name = bossEvolve.Name;
            Description = boss.Description;
            Element =  boss.Element;
            // Only Hp is filled in on the new stats object.
            StatsInfo = new UserStatsInfo()
            {
                Hp = bossEvolve.Hp
            };
            BaseId = boss.Id;
            Identifier = boss.Identifier;
            RequiredClanPoints = boss.RequiredClanPoints;
            Order = boss.Order;
            CurrentEvolve = evolve + 1;
        }

        public int Atk { get; set; }
        public int CriticalHit { get; private set; }
        public ColorType Element { get; private set; }
        public int RequiredClanPoints { get; private set; }
        public int Order { get; private set; }
        public int CurrentEvolve { get; private set; }
    }
}
