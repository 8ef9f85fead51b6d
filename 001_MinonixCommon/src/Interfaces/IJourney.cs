/*
 * Journey contract: text, a ChampionId, a JourneyTriggerType and two integer trigger amounts,
 * TriggerAmount1 and TriggerAmount2.
 */
using Minonix.Common.Types;

namespace Minonix.Common.Interfaces
{
    public interface IJourney
    {
        int Id { get; set; }

        string Name { get; set; }

        string Story { get; set; }

        int ChampionId { get; set; }

        JourneyTriggerType TriggerType { get; set; }

        int TriggerAmount1 { get; set; }

        int TriggerAmount2 { get; set; }
    }
}
