using Minonix.Common.Models;
using Minonix.Common.Types;

namespace Minonix.Common.Interfaces
{
    /// <summary>
    /// Quest, a level within a campaign.
    /// </summary>
    public interface IQuest : IModel
    {
        /// <summary>
        /// Unique identifier
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Quest's static like identifier (e.g. used in textures path constructions
        /// </summary>
        string Identifier { get; set; }

        /// <summary>
        /// Quest/Level Name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Quest/Level stort Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Quest/Level order (1, 2, 3, ...) in common Quest list
        /// </summary>
        int Order { get; set; }

		/// <summary>
		/// Flags a special quest, separate from the normal order.
		/// </summary>
		bool IsSpecial { get; set; }
    }
}
