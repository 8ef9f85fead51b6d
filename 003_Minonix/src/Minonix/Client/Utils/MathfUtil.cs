using UnityEngine;

namespace Minonix.Client.Utils
{
    public static class MathfUtil
    {
        /// <summary>
        /// Truncated remainder whose sign follows a: Remainder(7.5, 2) = 1.5 and Remainder(-7.5, 2)
        /// = -1.5.
        /// </summary>
        public static float Remainder(float a, float b)
        {
            return a - b * (int) (a / b);
        }
    }
}
