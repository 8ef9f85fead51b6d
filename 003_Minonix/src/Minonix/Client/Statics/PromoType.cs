/*
 * Normalizes an incoming promo type string to one of two known constants and falls back to
 * Standart.
 */
using System;
using Minonix.Client.Common;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;

namespace Minonix.Client.Statics
{
    public static class PromoType
    {
        public const string Christmas = "christmas";
        public const string Standart = "standart";

        public static string GetPromoType(string promoType)
        {
            if (string.IsNullOrEmpty(promoType))
            {
                return Standart;
            }

            // Lowercasing makes matching case-insensitive, so "Christmas" returns Christmas. Any
            // value not in the switch is logged under the network log type and then yields
            // Standart.
            promoType = promoType.ToLower();

            switch (promoType)
            {
                case Christmas:
                    return Christmas;

                case Standart:
                    return Standart;

                default:
                    LogService.Log(string.Empty, LogType.Network, "Unknown promo type for client " + promoType);
                    break;
            }

            return Standart;
        }
    }
}
