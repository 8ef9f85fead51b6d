/*
 * Keeps each of three currency balances in its own Changeble<int>. It offers reads, absolute sets,
 * relative adds and withdrawals, and listener registration on each currency's Changed event.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Core;

namespace Minonix.Client.Common.Models
{
    public class Wallet : IWallet
    {
        /// <summary>
        /// Only Coins, Gems and Dust have entries; any other CurrencyType makes the dictionary
        /// indexer throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<CurrencyType, Changeble<int>> _currencies =
            new Dictionary<CurrencyType, Changeble<int>>()
            {
                {CurrencyType.Coins, new Changeble<int>()},
                {CurrencyType.Gems, new Changeble<int>()},
                {CurrencyType.Dust, new Changeble<int>()}
            };

        public Wallet()
        {
        }

        public void AddChangedListener(CurrencyType currencyType, Action<int> onChange)
        {
            _currencies[currencyType].Changed += onChange;
        }

        public void RemoveChangedListener(CurrencyType currencyType, Action<int> onChange)
        {
            _currencies[currencyType].Changed -= onChange;
        }

        public int GetCurrencyValue(CurrencyType currencyType)
        {
            return _currencies[currencyType].Value;
        }

        public void SetCurrency(CurrencyType currencyType, int amount)
        {
            var currentCurrency = _currencies[currencyType];
            currentCurrency.Change(amount);
        }

        /// <summary>
        /// A negative amount lowers the balance, so adding -50 gems to 120 leaves 70; no lower
        /// bound is checked here.
        /// </summary>
        public void AddCurrency(CurrencyType currencyType, int amount)
        {
            var currentCurrency = _currencies[currencyType];
            currentCurrency.Change(currentCurrency.Value + amount);
        }

        /// <summary>
        /// Mirror of AddCurrency: withdrawing 30 from 100 leaves 70, and a negative amount raises
        /// the balance.
        /// </summary>
        public void WithdrawCurrency(CurrencyType currencyType, int amount)
        {
            var currentCurrency = _currencies[currencyType];
            currentCurrency.Change(currentCurrency.Value - amount);
        }
    }
}
