/*
 * Returns a map from market item type to the buy strategy that handles that type.
 */
using System;
using System.Collections.Generic;

namespace Minonix.Client.Core.Market
{
    public interface IMarketBuilder
    {
        Dictionary<Type, IBuyStrategy> GetItems();
    }
}
