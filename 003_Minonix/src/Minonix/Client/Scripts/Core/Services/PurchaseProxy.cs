/*
 * Picks store packs from the payment settings and fetches energy pricing from the server.
 * GetProductForBuy returns the first common pack that holds enough of a currency and that the
 * player can afford in gems. If none is affordable, it recurses to find a gems pack covering the
 * smallest gem shortfall. For gems itself, the fallback is the pack with the largest gem amount.
 */
using System;
using System.Linq;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Network;
using Minonix.Client.Store;
using JetBrains.Annotations;
using Motor.Model;
using Motor.Protocol.Messages;
using UnityEngine;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Scripts.Core.Services
{
    public class PurchaseProxy : IPurchaseProxy
    {
        [UsedImplicitly]
        [Inject]
        public ISettings Settings { get; set; }

        public void GetEnergyForBuy(int count, Action<int, int> onComplete)
        {
            NetworkManager.Instance.SelectEnergyForBuy(count, succeed => { onComplete(succeed.EnergyAmount, succeed.Gems); },
                                                       failed => LogService.Error(this, LogType.Store, "Get energy for buy failed: {0}", failed));
        }

        /// <summary>
        /// For Gems, userGemsCount becomes int.MaxValue, so any matching pack counts as affordable.
        /// Example: a player with 20 gems needs 50 dust, and the two matching packs cost 40 and 30
        /// gems. The shortfalls are 20 and 10, so minPrice becomes 10, and the recursion returns
        /// the first common gems pack holding at least 10 gems.
        /// </summary>
        public CommonPack GetProductForBuy(MarketItemType type, long count, int userGemsCount)
        {
            userGemsCount = type == MarketItemType.Gems ? int.MaxValue : userGemsCount;
            long minPrice = long.MaxValue;
            foreach (CommonPack item in Settings.Payments.Values.OfType<CommonPack>())
            {
                if (!item.IsCommon() || !item.IsContainsType(type)) continue;
                int amount = item.GetAmount(type, true, true);
                if (amount < count) continue;
                if (item.Price.Amount <= userGemsCount) return item;

                if (item.Price.Amount - userGemsCount < minPrice)
                {
                    minPrice = item.Price.Amount - userGemsCount;
                }
            }

            if (type == MarketItemType.Gems)
            {
                return GetMaxItem(MarketItemType.Gems);
            }
            return GetProductForBuy(MarketItemType.Gems, minPrice, int.MaxValue);
        }

        /// <summary>
        /// Considers every pack, not only common ones. On ties the first pack is kept because the
        /// comparison is strict. The result is null, with an error logged, when no pack has a
        /// positive amount.
        /// </summary>
        private CommonPack GetMaxItem(MarketItemType type)
        {
            CommonPack result   = null;
            int        maxCount = 0;
            foreach (CommonPack item in Settings.Payments.Values.OfType<CommonPack>())
            {
                if (!item.IsContainsType(type)) continue;
                int amount = item.GetAmount(type, true, true);
                if (maxCount < amount)
                {
                    maxCount = amount;
                    result   = item;
                }
            }
            if (result == null)
            {
                Debug.LogError("GetMaxItem null");
            }
            return result;
        }
    }
}
