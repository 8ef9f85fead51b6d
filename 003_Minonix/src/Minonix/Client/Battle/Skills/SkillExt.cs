/*
 * Computes how many turns remain until a turn-counted skill fires again. It uses the same
 * two-rounds-per-turn count as the turn transition check, shifted by one round for a StartOfTurn
 * skill whose holder is on the side taken as moving now.
 */
using Battle.Skills.Settings;
using Battle.Skills.Settings.Domain;
using Battle.Targets.Domain;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Battle.Effects.Animation;
using Minonix.Client.Battle.BattleFields;
using Minonix.Client.Battle.Players;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Battle.StoneBoard;
using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Core;
using Minonix.Client.Sounds;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Shared.Enums;

namespace Minonix.Client.Battle.Skills
{
    public static class SkillExt
    {
        public static int GetRemainingTurnCount(this Skill skill, IUnitController holder, int currentRound)
        {
            var triggerWithTurnCounter = skill.Trigger.TriggerType == SkillTriggerType.StartOfTurn ||
                                         skill.Trigger.TriggerType == SkillTriggerType.EndOfTurn;

            if (!triggerWithTurnCounter)
            {
                LogService.Error(typeof(SkillExt), LogType.Skill, "unsopported trigger: {0}",
                        skill.Trigger.TriggerType);

                return 0;
            }

            // Zero is refused before the modulo below, which would otherwise throw. 0 is also the
            // result for unsupported triggers.
            if (skill.Trigger.Amount == 0)
            {
                LogService.Error(typeof(SkillExt), "Amount couldn't be 0(zero).");
                return 0;
            }

            BattleFieldSide currentTurn;

            // Outside PvP the left side is always taken as the side to move. In PvP the side
            // follows YourTurn.
            var pvpBattleSettings = App.Instance.BattleSettings as PvpBattleSettings;

            if (pvpBattleSettings != null)
            {
                currentTurn = pvpBattleSettings.YourTurn ? BattleFieldSide.Left : BattleFieldSide.Right;
            }
            else
            {
                currentTurn = BattleFieldSide.Left;
            }

            var side = holder.Player.BattleFieldSide;

            int dif = 0;

            if (currentTurn == side && skill.Trigger.TriggerType == SkillTriggerType.StartOfTurn)
            {
                dif = 1;
            }

            // Example: Amount 3, round 4, StartOfTurn holder on the moving side gives (4 + 1) /
            // 2.0 = 2.5, truncated to 2. Then 2 % 3 = 2, so 3 - 2 = 1 turn remains. A count that
            // is a multiple of Amount yields Amount, never 0.
            var turnCount = (int)((currentRound + dif) / 2.0);

            var amount = skill.Trigger.Amount;

            var checkCount = turnCount % amount;

            var remainingCount = amount - checkCount;

            return remainingCount;
        }
    }
}
