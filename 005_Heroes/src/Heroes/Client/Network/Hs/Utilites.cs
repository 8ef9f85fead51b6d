using System;

namespace Heroes.Client.Network.Hs
{
    internal static class Utilites
    {
        /// <summary>
        /// Turns a hex string such as "0a1B" into its bytes; an empty or null string gives none.
        /// </summary>
        public static byte[] StringToHex(string hex)
        {
            return string.IsNullOrEmpty(hex) ? new byte[0] : Convert.FromHexString(hex);
        }
    }
}
