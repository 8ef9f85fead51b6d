using Minonix.Common.Types;

namespace Minonix.Common.Interfaces
{
    /// <summary>
    /// Store purchase item: the store price, plus the amount of currency granted, whose type is set
    /// by PaymentItemType.
    /// </summary>
    public interface IPaymentItem
    {
        /// <summary>
        /// Unique id of IPaymentItem
        /// </summary>
        int Id { get; set; }

        /// <summary>
        /// Cost in In-App currency
        /// </summary>
        long Money { get; set; }

        /// <summary>
        /// Gems amount to grant
        /// </summary>
        int Bonus { get; set; }

        /// <summary>
        /// Cost in Server Currency (GooglePlayStore or iTunesStore)
        /// </summary>
        long NetworkMoney { get; set; }

        /// <summary>
        /// Id for GooglePlay PlayStore product
        /// </summary>
        string ProductId { get; set; }

        /// <summary>
        /// Tells whether Bonus grants coins or gems.
        /// </summary>
        PaymentItemType PaymentItemType { get; set; }
    }
}
