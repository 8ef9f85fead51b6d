/*
 * Extends IModel with champion data; Identifier is an int here, unlike the string Identifier on
 * campaigns and artifacts.
 */
using Minonix.Common.Interfaces;

namespace Minonix.Common.Interfaces
{
    public interface IChampion: IModel
    {
        int Id { get; set; }

        /// <summary>
        /// Champion Name
        /// </summary>
        string Name { get; set; }

        int Identifier { get; set; }

        string Type { get; set; }

		string Description { get; set; }

		int MaxLevel { get; set; }
    }
}
