/*
 * Extension methods that work out when an active offer expires. The offer's package id is looked
 * up in the payment settings as a PersonalPack, and the pack's segment whose id matches the
 * offer's SegmentId gives an expiration span. That span is added to the offer's timestamp and
 * compared with the app's current time.
 */
using System;
using Minonix.Client.Core;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.ModelsExt
{
    public static class ActiveOfferExt
    {
        public static PersonalPack GetPersonalPack(this ActiveOffer offer)
        {
            int curPackageId = offer.PackageId;
            MarketPack curMarketPack;

            if (App.Instance.Settings.Payments.TryGetValue(curPackageId, out curMarketPack) == false)
            {
                LogService.Error(typeof(ActiveOfferExt), Minonix.Core.Logger.LogType.Data, "Package with id '{0}' not found", curPackageId);
                return null;
            }

            // A pack that exists but is not a PersonalPack is logged, and the null result of the
            // cast is returned.
            PersonalPack curPersonalPack = curMarketPack as PersonalPack;
            if(curPersonalPack == null)
            {
                LogService.Error(typeof(ActiveOfferExt), Minonix.Core.Logger.LogType.Data, "Personal pack required");
            }

            return curPersonalPack;
        }

        public static DateTime? GetExpirationDateTime(this ActiveOffer offer)
        {
            var personalPack = offer.GetPersonalPack();

            if (personalPack == null)
            {
                return null;
            }

            var segment = personalPack.Segments.Find(seg => seg.Id == offer.SegmentId);

            if (segment == null)
            {
                return null;
            }

            // Example: a timestamp of 10:00 plus a segment expiration of two hours gives 12:00.
            return offer.Timestamp + segment.Expiration;
        }

        public static bool IsExpired(this ActiveOffer offer)
        {
            // An unknown pack or segment yields zero time left, so such an offer reports as
            // expired; at 11:30 against a 12:00 expiry, 30 minutes remain and it is not expired.
            return offer.GetTimeLeft().Ticks <= 0;
        }

        public static TimeSpan GetTimeLeft(this ActiveOffer offer)
        {
            var expirationDateTime = offer.GetExpirationDateTime();

            if (expirationDateTime == null)
            {
                return TimeSpan.Zero;
            }

            var timeLeft = (DateTime)expirationDateTime - App.Instance.CurrentTime;

            return timeLeft;
        }
    }
}
