/*
 * Moves an accordion item between two marker positions, either snapping there or tweening with the
 * ease and duration given to Init. Each move first stops any tween still running on this
 * transform, so a new move overrides one that is half finished. Moving up updates the content at
 * once, while an animated move down updates it only when the tween completes.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Widgets
{
	internal class tk2dUIAccordionItem : MonoBehaviour
	{
		[SerializeField] private tk2dUIToggleButton _headerButton;
		[SerializeField] private Transform _topPosition;
		[SerializeField] private Transform _bottomPosition;

		[SerializeField] private GameObject _activeContent;

		/// <summary>
		/// Until Init runs these keep their defaults, so animated moves use a zero duration.
		/// </summary>
		private GoEaseType _moveEaseType;
		private float _moveTime;

		public bool IsExpanded { get; private set; }


		public void Init(GoEaseType easeType, float time)
		{
			_moveEaseType = easeType;
			_moveTime = time;
		}

		/// <summary>
		/// onComplete is invoked only from the tween's completion callback, so it is not called
		/// when animated is false.
		/// </summary>
		public void MoveUp(bool animated, System.Action<tk2dUIAccordionItem> onComplete = null)
		{
			Go.killAllTweensWithTarget(transform);

			if (animated)
			{
				Go.to(transform, _moveTime, new GoTweenConfig()
					.localPosition(_topPosition.localPosition, isRelativeTo: false)
					.setEaseType(_moveEaseType)
					.onComplete(tw =>
					{
						onComplete?.Invoke(this);
					}));
			}
			else
			{
				transform.localPosition = _topPosition.localPosition;
			}

			SetContentActive(true);
		}

		public void MoveDown(bool animated)
		{
			Go.killAllTweensWithTarget(transform);
			
			if (animated)
			{
				Go.to(transform, _moveTime, new GoTweenConfig()
					.localPosition(_bottomPosition.localPosition, isRelativeTo: false)
					.setEaseType(_moveEaseType)
					.onComplete(tw =>
					{
						SetContentActive(false);
					}));
			}
			else
			{
				transform.localPosition = _bottomPosition.localPosition;
				SetContentActive(false);
			}
		}

		/// <summary>
		/// Sets the content's active state from the header toggle's IsOn value, and does nothing
		/// when no content object is assigned.
		/// </summary>
		private void SetContentActive(bool isActive)
		{
			if (_activeContent != null)
			{
				_activeContent.SetActive(_headerButton.IsOn);
			}
		}
	}
}
