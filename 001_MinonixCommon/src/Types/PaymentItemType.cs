/*
 * Two payment item kinds, Coins at 0 and Gems at 1.
 */
namespace Minonix.Common.Types
{
    public enum PaymentItemType
    {
        Coins,
        Gems
    }
}
