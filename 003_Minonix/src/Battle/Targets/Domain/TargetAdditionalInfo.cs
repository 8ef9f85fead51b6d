/*
 * Mutable context for target selection: the initiating unit, a special target, the holder, the
 * skill, and a battlefield side that is fixed at construction.
 */
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Motor.Model;

namespace Battle.Targets.Domain
{
    public class TargetAdditionalInfo
    {
        public TargetAdditionalInfo(BattleFieldSide battleFieldSide)
        {
            BattleFieldSide = battleFieldSide;
        }

        public IUnitController Initiator { get; set; }
        public IUnitController SpecialTarget { get; set; }
        public IUnitController Holder { get; set; }
        public Skill Skill { get; set; }
        public BattleFieldSide BattleFieldSide { get; private set; }
    }
}
