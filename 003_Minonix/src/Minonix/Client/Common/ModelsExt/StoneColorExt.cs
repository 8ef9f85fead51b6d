using Minonix.Client.Battle.StoneBoard;
using Motor.Shared.Enums;

namespace Minonix.Client.Common.ModelsExt
{
    /// <summary>
    /// The board's stone colours and the model's colour types, matched by name (StoneColor and
    /// ColorType share the values of the four colours).
    /// </summary>
    public static class StoneColorExt
    {
        /// <summary>
        /// The card colour of the stone, or null for Heal.
        /// </summary>
        public static ColorType? GetColorType(this StoneColor color)
        {
            return color == StoneColor.Heal ? (ColorType?)null : (ColorType)(int)color;
        }

        public static StoneColorType GetStoneColorType(this StoneColor color)
        {
            switch (color)
            {
                case StoneColor.Heal:
                    return StoneColorType.Heal;
                case StoneColor.Yellow:
                    return StoneColorType.Yellow;
                case StoneColor.Red:
                    return StoneColorType.Red;
                case StoneColor.Green:
                    return StoneColorType.Green;
                default:
                    return StoneColorType.Blue;
            }
        }

        /// <summary>
        /// The stone colour of the type, or null for None and All.
        /// </summary>
        public static StoneColor? GetStoneColor(this StoneColorType type)
        {
            switch (type)
            {
                case StoneColorType.Heal:
                    return StoneColor.Heal;
                case StoneColorType.Yellow:
                    return StoneColor.Yellow;
                case StoneColorType.Red:
                    return StoneColor.Red;
                case StoneColorType.Green:
                    return StoneColor.Green;
                case StoneColorType.Blue:
                    return StoneColor.Blue;
                default:
                    return null;
            }
        }
    }
}
