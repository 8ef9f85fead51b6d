/*
 * Marks a purchasable market item by its integer id.
 */
namespace Minonix.Client.Core.Market
{
    public interface IMarketItem
    {
        int Id { get; }
    }
}
