/*
 * A single toast message overlay, loaded from a resources prefab on first use and kept across
 * scene loads. Show sets the text, size and position, shows the canvas, and schedules a fade after
 * the given duration. The fade tweens the text alpha to zero over 0.3 seconds, then CompleteHide
 * deactivates everything and restores the alpha. Hide cancels any pending fade and ends the toast
 * at once, so each new Show starts from a clean state.
 */
using Minonix.Client.Gui.Views.ToastNotifications;
using UnityEngine;
using UnityEngine.UI;
using Logger = Minonix.Utils.Logger;

namespace Minonix.Client.Gui.Views
{
    public class ToastNotification : MonoBehaviour, IToastNotification
    {
        [SerializeField]
        private Canvas _canvas;
        [SerializeField]
        private Text _text;

        private const string PrefabResPath = "ToastNotification";

        private static ToastNotification _instance;

        /// <summary>
        /// Guards Hide so that calling it on a toast that is not showing does nothing.
        /// </summary>
        private bool _visible;

        private GoTween _hideTween;
        private GoTweenConfig _hideTweenConfig;

        private float _duration;

        public static ToastNotification Instance
        {
            get
            {
                if (_instance != null)
                {
                    return _instance;
                }

                // Instantiating runs Awake on the new copy, which registers it as the instance and
                // marks it to survive scene loads.
                _instance = Instantiate(Resources.Load<ToastNotification>(PrefabResPath));
                _instance.gameObject.name = _instance.GetType().Name;

                return _instance;
            }
        }

        private float _textDefaultAlpha;

        private void Awake()
        {
            // The first copy becomes the instance, and any later copy destroys itself.
            if(_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(gameObject);
                // Records the prefab's text alpha so ResetState can restore it after a fade to
                // zero.
                _textDefaultAlpha = _text.color.a;
                var color = _text.color;
                color.a = 0;
                // The fade tweens the text colour to the same colour with alpha set to zero.
                _hideTweenConfig = new GoTweenConfig().colorProp("color", color, false).setEaseType(GoEaseType.Linear);
                // Starts hidden, with the canvas and text inactive.
                CompleteHide();
            }
            else if(_instance != this)
            {
                Destroy(gameObject);
            }
        }

        private void OnDestroy()
        {
            Hide();
        }

        public void Show(ToastNotificationType type, Vector3 position)
        {
            // Typed toasts use 1.5 seconds and font size 100. Direct calls default to 2 seconds
            // and font size 50.
            var duration = 1.5f;
            var fontSize = 100;
            var message = string.Empty;
            switch(type)
            {
                case ToastNotificationType.NoTarget:
                    message = SmartLocalizationHelpers.LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.ToastNoTarget);
                    break;
                case ToastNotificationType.NotYourTurn:
                    message = SmartLocalizationHelpers.LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.ToastNotYourTurn);
                    break;
                case ToastNotificationType.UnCorrectTarget:
                    message = SmartLocalizationHelpers.LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.ToastInvalidTarget);
                    break;
                case ToastNotificationType.NoPlace:
                    message = SmartLocalizationHelpers.LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.ToastNoPlace);
                    break;
                case ToastNotificationType.NotEnoughMana:
                    message = SmartLocalizationHelpers.LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.ToastNotEnoughMana);
                    break;
                case ToastNotificationType.CardIsOver:
                    message = SmartLocalizationHelpers.LanguageManagerExt.GetTextValueOrKeyname(LocalizedTextKey.CardsIsOver);
                    break;
                default:
                    // An unknown type logs an error and shows nothing.
                    Logger.LogService.Error(this, Minonix.Core.Logger.LogType.Ui, "Unhandled ToastNotificationType: {0}", type);
                    return;
            }

            Show(message, duration, position, fontSize);
        }

        public void Show(string message, float duration = 2f, Vector3 position = new Vector3(), int fontSize = 50)
        {
            // Clears any earlier toast first, so its pending fade cannot cut the new one short.
            Hide();

            _duration = duration;

            _text.text = message;
            _text.fontSize = fontSize;

            // When no position is passed, the canvas goes to the origin.
            _canvas.transform.position = position;

            Show();
        }

        public void Hide()
        {
            if(!_visible)
            {
                return;
            }

			// Cancels the scheduled HideAnim for a toast that has not started fading yet.
			CancelInvoke();

            if(_hideTween != null)
            {
                _hideTween.complete();
				_hideTween = null;
            }
			
            CompleteHide();
        }

        private void Show()
        {
            _canvas.gameObject.SetActive(true);
            _text.gameObject.SetActive(true);
			_visible = true;
			// The fade is scheduled by method name, so renaming HideAnim stops toasts from ever
			// hiding on their own.
			Invoke("HideAnim", _duration);
		}

		private void HideAnim()
		{
            // The same config object is reused for every fade, and its completion hands over to
            // CompleteHide.
            _hideTween = Go.to(_text, 0.3f, _hideTweenConfig .onComplete(e => CompleteHide()));
		}

        private void CompleteHide()
        {

			_text.gameObject.SetActive (false);
			_canvas.gameObject.SetActive (false);
			// Restores the text alpha after a fade so the next toast is visible.
			ResetState ();
			_visible = false;
        }

		private void ResetState ()
		{
			var c = _text.color;
			c.a = _textDefaultAlpha;
			_text.color = c;
		}
    }
}
