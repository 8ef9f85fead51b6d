/*
 * Battle-log record of a mana gain on one side; ManaInfo keeps the array of colour-to-amount pairs
 * as passed in.
 */
using Minonix.Client.Battle.Type;
using Motor.Shared.Enums;
using System.Collections.Generic;

namespace Minonix.Client.Battle.BattleLog.Events.Models
{
    public class MatchEventModel : BaseEventModel
    {
        public readonly KeyValuePair<ColorType, int>[] ManaInfo;

        public MatchEventModel(BattleFieldSide side, KeyValuePair<ColorType, int>[] manaInfo)
            : base(side)
        {
            ManaInfo = manaInfo;
        }
    }
}
