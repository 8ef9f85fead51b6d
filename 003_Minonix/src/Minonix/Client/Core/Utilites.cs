using System;

namespace Minonix.Client.Core
{
    public static class Utilites
    {
        /// <summary>
        /// Rounds halves away from zero (2.5 gives 3), unlike Mathf.RoundToInt, which rounds them
        /// to even.
        /// </summary>
        public static int RoundToInt(this float value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }

        public static int RoundToInt(this double value)
        {
            return (int)Math.Round(value, MidpointRounding.AwayFromZero);
        }
    }
}
