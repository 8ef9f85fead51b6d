/*
 * Provides static helpers that show error popups through the ViewManager singleton and, for plain
 * error messages, also log the error. The loading-error and connection-rejected helpers choose
 * between replacing the current view and adding a popup to it, depending on whether any active
 * camera renders the layer selected by mask bit 256. The no-connection helper keeps reopening its
 * popup until the device reports reachability, and only then runs the caller's callback.
 */
using System.Linq;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.LoadingError;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.UiLoadingError;
using Minonix.Client.Network;
using Minonix.Client.Scene;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Protocol.Messages;
using static Motor.Protocol.Messages.Bye;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;
using Minonix.Client.Statistics.Adapters;
using Minonix.Client.Statistics;

namespace Statics
{
    public static class GlobalErrorHandler
    {
        public static void ShowLoadingErrorPopup(System.Action onRetryAction)
        {
            // Any camera whose culling mask includes bit 256 (layer index 8) counts. When one is
            // found, the full popup replaces the current view. Otherwise a smaller popup, which
            // has only a retry action, is added on top of the current view.
            var hudCamera = Camera.allCameras.FirstOrDefault(camera => ((camera.cullingMask & 256) != 0));

            if (hudCamera != null)
            {
                MonoSingleton<ViewManager>.Instance.SetView(
                    "LoadingErrorPopup",
                    new LoadingErrorVO()
                    {
                        OnRetryAction = onRetryAction,
                        OnCloseAction = () =>
                        {
                            // Closing loads the Auth scene when App.Instance.BattleSettings is
                            // null, and the Map scene otherwise.
                            MonoSingleton<SceneLoader>.Instance.LoadScene(App.Instance.BattleSettings == null ? "Auth" : "Map");
                        },
                    });
            }
            else
            {
                MonoSingleton<ViewManager>.Instance.AddViewToCurrent(
                    "UiLoadingErrorPopup",
                    new UiLoadingErrorVO()
                    {
                        OnRetryAction = onRetryAction,
                    });
            }
        }

        public static void ShowConnectionRejectedPopup()
        {
            var hudCamera = Camera.allCameras.FirstOrDefault(camera => ((camera.cullingMask & 256) != 0));

            if (hudCamera != null)
            {
                // Both branches use the same popup name. Only the layer differs: Loading here and
                // UI below.
                MonoSingleton<ViewManager>.Instance.SetView(
                    "ConnectionRejectedPopup",
                    new ByePopupVo(null) { Layer = LayerMask.NameToLayer("Loading") });
            }
            else
            {
                MonoSingleton<ViewManager>.Instance.AddViewToCurrent(
                    "ConnectionRejectedPopup",
                    new ByePopupVo(null) { Layer = LayerMask.NameToLayer("UI") });
            }
        }

        public static void ShowNoConnectionPopup(System.Action callback)
        {
            MonoSingleton<ConnectionManager>.Instance.ShowNoConnectionPopup(() =>
            {
                // Each time the popup's action fires, reachability is checked again. While it is
                // NotReachable, the popup is shown again with the same callback, so the callback
                // runs once and only after a route is reported. The callback must not be null.
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    callback.Invoke();
                }
                else
                {
                    ShowNoConnectionPopup(callback);
                }
            });
        }

        public static void ShowErrorInfoPopup(string errorMessage)
        {
            MonoSingleton<ViewManager>.Instance.SetView(
                "InfoPopup",
                new InfoVO()
                {
                    Type = InfoPopupStatics.CustomText,
                    Title = "ERROR",
                    Description = errorMessage
                });
            // Logged under the Game log type after the popup is requested.
            LogService.Error(typeof(GlobalErrorHandler), LogType.Game, errorMessage);
        }
    }
}
