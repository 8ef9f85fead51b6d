/*
 * Names the step to take after the player buys missing resources. Nothing is zero, so it is the
 * default.
 */
namespace Minonix.Client.Market.BuySuccessActions
{
    public enum NotEnoughResourcesActionType
    {
        Nothing,
        BuySlotAction,
        CreateClan,
        ChangeClanBadge,
        Evolve,
        Upgrade,
        SelectChampion,
        Obelisk,
        BuyDust,
        BuyArtifact,
    }
}
