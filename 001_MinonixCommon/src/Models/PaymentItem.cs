/*
 * Purchasable item record implementing IPaymentItem with two long money amounts, a bonus, a
 * product id, a type and a tag.
 */
using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class PaymentItem : IPaymentItem
    {
        public PaymentItem() { }

        /// <summary>
        /// Tag comes from the caller, not from the source item; the other six values are copied
        /// from it.
        /// </summary>
        public PaymentItem(IPaymentItem paymentItem, string tag)
        {
            Id = paymentItem.Id;
            Money = paymentItem.Money;
            Bonus = paymentItem.Bonus;
            NetworkMoney = paymentItem.NetworkMoney;
            ProductId = paymentItem.ProductId;
            PaymentItemType = paymentItem.PaymentItemType;
            Tag = tag;
        }

        public int Id { get; set; }

        public long Money { get; set; }

        public int Bonus { get; set; }

        public long NetworkMoney { get; set; }

        public string ProductId { get; set; }

        public string Tag { get; set; }

        public PaymentItemType PaymentItemType { get; set; }
    }
}
