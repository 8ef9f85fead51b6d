/*
 * Turn transition settings that add the Round. SkillResolver passes the finished round for
 * EndOfTurn and the next round for StartOfTurn.
 */
using Minonix.Client.Battle.Unit;

namespace Battle.Skills.Settings.Domain
{
    public class TurnTransitionSettings : UnitSkillTriggerSettings
    {
        public int Round { get; private set; }

        public TurnTransitionSettings(IUnitController skillInitiator, int round) :
            base(skillInitiator)
        {
            Round = round;
        }
    }
}
