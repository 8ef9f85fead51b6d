/*
 * Read-write contract for an event with name, description and one ChampionId.
 */
using Minonix.Common.Types;

namespace Minonix.Common.Interfaces
{
    public interface IEvent
    {
        string Name { get; set; }

        string Description { get; set; }

        int ChampionId { get; set; }

        int Id { get; set; }
    }
}
