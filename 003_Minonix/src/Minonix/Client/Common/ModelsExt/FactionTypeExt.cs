using Motor.Shared.Enums;

namespace Minonix.Client.Common.ModelsExt
{
    /// <summary>
    /// A faction stands for the card colour of the same name; All takes in every colour.
    /// </summary>
    public static class FactionTypeExt
    {
        /// <summary>
        /// The colour of the faction, or null for None and All.
        /// </summary>
        public static ColorType? GetColor(this FactionType faction)
        {
            switch (faction)
            {
                case FactionType.Red:
                    return ColorType.Red;
                case FactionType.Green:
                    return ColorType.Green;
                case FactionType.Blue:
                    return ColorType.Blue;
                case FactionType.Yellow:
                    return ColorType.Yellow;
                default:
                    return null;
            }
        }

        public static bool Contains(this FactionType faction, ColorType? color)
        {
            return faction == FactionType.All || faction.GetColor() == color;
        }
    }
}
