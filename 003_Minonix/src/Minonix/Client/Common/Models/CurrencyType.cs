/*
 * Names the three currencies that IWallet keys its balances and change listeners by.
 */
namespace Minonix.Client.Common.Models
{
    public enum CurrencyType
    {
        Coins,
        Gems,
        Dust
    }
}
