/*
 * Read-write property contract for an artifact: id, name, rarity, description, identifier and two
 * prices.
 */
namespace Minonix.Common.Interfaces
{
    public interface IArtifact
    {
        int Id { get; set; }

        string Name { get; set; }

		int Rarity { get; set; }

        string Description { get; set; }

        string Identifier { get; set; }

        int SellPrice { get; set; }

        int BuyPriceInGems { get; set; }
    }
}
