using System.Collections.Generic;

using Minonix.Common.Types;
using Minonix.Common.Models;

namespace Minonix.Common.Interfaces
{
    /// <summary>
    /// Unit definition shared by client and server.
    /// </summary>
    public interface IUnit : IModel
    {
        /// <summary>
        /// Unique Unit Id
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Id for unit's textures, etc.
        /// </summary>
        int Identifier { get; set; }

        /// <summary>
        /// Unit Name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Unit Description
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Unit Element (Fire, Water, Air, etc.)
        /// </summary>
        ColorType Element { get; set; }
        
        /// <summary>
        /// Unit Type
        /// </summary>
		UnitType Type { get; set; }

        /// <summary>
        /// List of Evolves
        /// </summary>
        List<IEvolve> Evolves { get; }

        /// <summary>
        /// Ids of the champions this unit is tied to.
        /// </summary>
        List<int> BindToChampions { get; set; }

    }
}
