/*
 * Numbers the UI layers. Members without a value take the previous value plus one, so
 * UI_LAYER_SECOND_MODAL is 6, UI_NOTIFICATION_LAYER is 7 and UiLoadingLayer is 8.
 */
namespace Minonix.Client.Gui.Services
{
    public enum UILayer
    {
        UI_LAYER_MODAL = 5,
        UI_LAYER_SECOND_MODAL,
        UI_NOTIFICATION_LAYER,
        UiLoadingLayer,
        /// <summary>
        /// Declared before UI_LAYER_OBELISK but has the larger value, so by value the order is
        /// obelisk 10, then tutorial 11.
        /// </summary>
        UI_LAYER_TUTORIAL = 11,
        UI_LAYER_OBELISK = 10,
        UiFacebookLayer = 12
    }
}
