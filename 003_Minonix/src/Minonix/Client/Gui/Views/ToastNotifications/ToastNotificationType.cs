/*
 * Lists battle toast messages. None is zero, so it is the default value of an unset field of this
 * type.
 */
namespace Minonix.Client.Gui.Views.ToastNotifications
{
    public enum ToastNotificationType
    {
        None,
        NoPlace,
        NotEnoughMana,
        NotYourTurn,
        CardUsed,
        NoEmptySlots,
        NoTarget,
        UnCorrectTarget,
        CardIsOver
    }
}
