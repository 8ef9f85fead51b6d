/*
 * Defines an abstract price amount whose subclass tells the currency; only dollar prices carry a
 * product id.
 */
namespace Motor.Model
{
    public abstract class Price
    {
        public int Amount { get; set; }
    }

    public class DollarsPrice : Price
    {
        public string ProductId { get; set; }
    }

    public class GemsPrice : Price
    {
    }

    public class CoinsPrice : Price
    {
    }
}
