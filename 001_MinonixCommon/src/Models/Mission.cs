/*
 * Mission record implementing IMission with X and Y coordinates and a marker type. The copying
 * constructor reads id, order, name, description, quest id, energy cost, special flag and area id
 * from another IMission, while X, Y and MarkerType are set from separate arguments rather than
 * read from the source.
 */
using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class Mission : IMission
    {
        public Mission() { }

        public Mission(IMission mission, int x, int y, MissionMarkerType markerType)
        {
            Id = mission.Id;
            Order = mission.Order;
            Name = mission.Name;
            Description = mission.Description;
            QuestId = mission.QuestId;
            EnergyCost = mission.EnergyCost;
            IsSpecial = mission.IsSpecial;
            X = x;
            Y = y;
            MarkerType = markerType;
            AreaId = mission.AreaId;
        }

        public int Id { get; set; }

        public int Order { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int QuestId { get; set; }

        public int EnergyCost { get; set; }

        public bool IsSpecial { get; set; }

        public int AreaId { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public MissionMarkerType MarkerType { get; set; }
    }
}
