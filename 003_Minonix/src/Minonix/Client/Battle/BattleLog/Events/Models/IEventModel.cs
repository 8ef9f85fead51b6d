/*
 * Ties a battle log event to a battlefield side and lists two effect kinds.
 */
using Minonix.Client.Battle.Type;

namespace Minonix.Client.Battle.BattleLog.Events.Models
{
    public enum EffectType
    {
        Common,
        CreateCard,
    }

    public interface IEventModel
    {
        BattleFieldSide Side { get; }
    }
}
