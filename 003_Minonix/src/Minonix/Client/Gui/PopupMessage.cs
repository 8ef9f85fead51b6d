/*
 * Shows a message over a background and fades both to transparent. Show resets them to the colors
 * captured in Awake and calls Hide, which starts two color tweens; the object deactivates itself
 * once both tweens have completed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui
{
	[RequireComponent(typeof(Canvas))]
	public class PopupMessage : MonoBehaviour
	{
		[SerializeField] private Image _background;
		[SerializeField] private Text _message;

		private Color _backDefaultColor;
		private Color _backEndColor;
		private Color _messageDefaultColor;
		private Color _messageEndColor;
		private GoTween _hideBackTween;
		private GoTween _hideMessageTween;
		private byte _completedTweens;

		private void Awake()
		{
			// The colors set in the editor are the fully visible state, and the end colors are the
			// same colors with alpha 0.
			_backDefaultColor = _background.color;
			_backEndColor = new Color(_backDefaultColor.r, _backDefaultColor.g, _backDefaultColor.b, 0f);
			_backEndColor = _backDefaultColor;
			_backEndColor = new Color(_backEndColor.r, _backEndColor.g, _backEndColor.b, 0f);

			_messageDefaultColor = _message.color;
			_messageEndColor = _messageDefaultColor;
			_messageEndColor.a = 0f;
		}

		private void OnDestroy()
		{
			Go.killAllTweensWithTarget(_background);
			Go.killAllTweensWithTarget(_message);
		}

		public void Show(string message, float duration = 0f, float hideDuration = 2f)
		{
			// Running tweens are killed first so an earlier fade cannot change the colors after
			// they are reset.
			Go.killAllTweensWithTarget(_background);
			Go.killAllTweensWithTarget(_message);
			gameObject.SetActive(true);
			_background.color = _backDefaultColor;
			_message.color = _messageDefaultColor;
			Hide(duration, hideDuration);
		}

		public void Hide(float delay, float hideDuration)
		{
			// Completions are counted from zero for this pair of tweens. With the defaults, Show
			// starts the fade at once and it lasts 2 seconds.
			_completedTweens = 0;
			Go.to(_background, hideDuration, new GoTweenConfig().colorProp("color", _backEndColor, false)
				.setDelay(delay)
				.onComplete(OnCompleteTweenHandler));
			Go.to(_message, hideDuration, new GoTweenConfig().colorProp("color", _messageEndColor, false)
				.setDelay(delay)
				.onComplete(OnCompleteTweenHandler));
		}

		private void OnCompleteTweenHandler(AbstractGoTween abstractGoTween)
		{
			if (++_completedTweens >= 2)
				gameObject.SetActive(false);
		}
	}
}
