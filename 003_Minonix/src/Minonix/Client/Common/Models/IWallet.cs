/*
 * Keeps an integer balance for each CurrencyType and notifies Action<int> listeners that are
 * registered per currency. Listeners are added and removed as pairs.
 */
using System;

namespace Minonix.Client.Common.Models
{
    public interface IWallet
    {
        void AddChangedListener(CurrencyType currencyType, Action<int> onChange);
        void RemoveChangedListener(CurrencyType currencyType, Action<int> onChange);

        int GetCurrencyValue(CurrencyType currencyType);
        void SetCurrency(CurrencyType currencyType, int amount);
        void AddCurrency(CurrencyType currencyType, int amount);
        void WithdrawCurrency(CurrencyType currencyType, int amount);
    }
}
