/*
 * Lists mail kinds in the mailbox. The explicit numbers fix each member's integer value, so keep
 * them unchanged wherever those integers are stored or exchanged.
 */
namespace Minonix.Client.Gui.Views.Popup.MailBox
{
    public enum MailBoxType
    {
        EnergyRequest = 0,
        EnergyResponce = 1,
        GiftRequest = 2,
        PromoGiftBag = 3,
        PromoGiftEnergy = 4,
        PromoGiftGems = 5,
        ClanRequest = 6,
        ArtifactResponce = 7,
        NewClanLeader = 8
    }
}
