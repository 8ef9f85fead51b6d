/*
 * Extension helpers that read market packs for the store. They tell which resource items a common
 * pack holds and how much, which store product id and price a pack maps to, and whether a
 * single-item pack pays in gems, coins or dust. Common packs carry their price directly. Personal
 * packs take it from the segment matching the active offer in the network manager's offer manager,
 * so personal-pack lookups depend on that shared state. Unsupported pack types and unmatched
 * segments log an error and yield null.
 */
using System;
using System.Linq;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Protocol.Messages;

namespace Minonix.Client.Store
{
    public static class MarketItemExt
    {
        public static bool IsCommon(this MarketPack pack)
        {
            return pack is CommonPack;
        }

        /// <summary>
        /// Maps the enum to a concrete item class and compares exact runtime types, so subclasses
        /// of that class do not count. Null or empty item lists give false.
        /// </summary>
        public static bool IsContainsType(this CommonPack pack, MarketItemType type)
        {
            if (pack.Items == null || pack.Items.Count == 0)
            {
                return false;
            }

            var itemType = GetMarketItemType(type);

            return pack.Items.Exists((item) => item.GetType() == itemType);
        }

        /// <summary>
        /// Sums the chosen parts over every item of exactly the requested class. For example, coin
        /// items (amount 100, bonus 20) and (amount 50, bonus 0) give 150 base-only, 20 bonus-only,
        /// 170 with both and 0 with neither. Matching items that are not ResourceGameItem add 0.
        /// </summary>
        public static int GetAmount(this CommonPack pack, MarketItemType type, bool includeBase, bool includeBonus)
        {
            if (pack.Items == null || pack.Items.Count == 0)
            {
                return 0;
            }

            var itemType = GetMarketItemType(type);

            var amount = pack.Items.Where((item) => item.GetType() == itemType)
                             .Select((item) =>
                             {
                                 var resource = item as ResourceGameItem;
                                 if (resource == null)
                                 {
                                     return 0;
                                 }

                                 return (includeBase ? resource.Amount : 0) + (includeBonus ? resource.Bonus : 0);
                             })
                             .Sum();

            return amount;
        }

        /// <summary>
        /// Dispatches on the runtime pack type to the typed overloads below.
        /// </summary>
        public static string GetProductId(this MarketPack pack)
        {
            var commonPack = pack as CommonPack;
            if (commonPack != null)
            {
                return GetProductId(commonPack);
            }

            var personalPack = pack as PersonalPack;
            if (personalPack != null)
            {
                return GetProductId(personalPack);
            }

            LogService.Error(typeof(MarketItemExt), LogType.Store, "Unsupported MarketPack type: {0}",
                pack.GetType());

            return null;
        }

        public static string GetProductId(this CommonPack pack)
        {
            // Packs priced in anything other than dollars have no store product id and give null.
            var dollarsPrice = pack.Price as DollarsPrice;
            if (dollarsPrice == null)
            {
                return null;
            }

            return dollarsPrice.ProductId;
        }

        public static string GetProductId(this PersonalPack pack)
        {
            // A null segment, already logged inside GetSegment, propagates as null.
            var segment = GetSegment(pack);
            if (segment == null)
            {
                return null;
            }

            var dollarsPrice = segment.Price as DollarsPrice;
            if (dollarsPrice == null)
            {
                return null;
            }

            return dollarsPrice.ProductId;
        }

        /// <summary>
        /// Resolves a personal pack's segment for the active offer. The pack id must equal the
        /// offer's package id, and then the segment whose id equals the offer's segment id is
        /// returned. Each failure logs and returns null, while a null pack throws.
        /// </summary>
        public static PersonalSegment GetSegment(this PersonalPack pack)
        {
            if (pack == null)
            {
                throw new ArgumentNullException("pack");
            }

            if (pack.Segments == null)
            {
                LogService.Error(typeof(MarketItemExt), LogType.Store, "Segments == null in PersonalPack id: {0}", pack.Id);

                return null;
            }

            // Reads global singleton state, so the result follows whichever offer is active at
            // call time.
            var offer = MonoSingleton<NetworkManager>.Instance.OfferManager.ActiveOffer;
            if (pack.Id != offer.PackageId)
            {
                LogService.Error(typeof(MarketItemExt), LogType.Store, "pack.Id != offer.PackageId");

                return null;
            }

            var result = pack.Segments.Find((s) => s.Id == offer.SegmentId);
            if (result == null)
            {
                LogService.Error(typeof(MarketItemExt), LogType.Store, "Segment with id {0} not found in pack with id {1}",
                    offer.SegmentId, pack.Id);
            }

            return result;
        }

        /// <summary>
        /// Defined only for packs with exactly one item. One gems item gives Gems, while zero or
        /// two items give null, as does a single item of any other class.
        /// </summary>
        public static MarketItemType? GetPaymentItemType(this CommonPack pack)
        {
            if (pack.Items.Count == 0 || pack.Items.Count > 1)
            {
                return null;
            }

            var item = pack.Items[0];

            if (item is GemsGameItem)
            {
                return MarketItemType.Gems;
            }

            if (item is CoinsGameItem)
            {
                return MarketItemType.Coins;
            }

            if (item is DustGameItem)
            {
                return MarketItemType.Dust;
            }

            return null;
        }

        /// <summary>
        /// Common packs return their own price of any kind, unlike GetProductId, which needs a
        /// dollars price. Personal packs return the active segment's price.
        /// </summary>
        public static Price GetPrice(this MarketPack pack)
        {
            if (pack == null)
            {
                throw new ArgumentNullException("pack");
            }

            var commonPack = pack as CommonPack;
            if (commonPack != null)
            {
                return commonPack.Price;
            }

            var personalPack = pack as PersonalPack;
            if (personalPack != null)
            {
                var segment = GetSegment(personalPack);
                if (segment == null)
                {
                    return null;
                }

                return segment.Price;
            }

            LogService.Error(typeof(MarketItemExt), LogType.Store, "Unsupported MarketPack type: {0}", pack.GetType());

            return null;
        }

        /// <summary>
        /// Maps each enum value to its item class for the item queries; values other than Coins,
        /// Gems and Dust throw.
        /// </summary>
        private static Type GetMarketItemType(MarketItemType type)
        {
            switch (type)
            {
                case MarketItemType.Coins:
                    return typeof(CoinsGameItem);
                case MarketItemType.Gems:
                    return typeof(GemsGameItem);
                case MarketItemType.Dust:
                    return typeof(DustGameItem);
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
        }
    }
}
