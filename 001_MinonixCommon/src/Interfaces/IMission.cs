/*
 * Extends IModel with mission data: Order, text, a QuestId, EnergyCost, an IsSpecial flag and an
 * AreaId.
 */
using Minonix.Common.Models;
using Minonix.Common.Types;

namespace Minonix.Common.Interfaces
{
    public interface IMission: IModel
    {
        int Id { get; set; }

        int Order { get; set; }

        string Name { get; set; }

		string Description { get; set; }

        int QuestId { get; set; }

		int EnergyCost { get; set; }

		bool IsSpecial { get; set; }

		int AreaId { get; set; }
    }
}
