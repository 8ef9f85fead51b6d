/*
 * Base for card detail popups made of three stacked parts (top, middle and bottom) that slide and
 * scale in and out. Appear records where each part sits in world and local space. It then moves
 * the top up 20 units, moves the bottom down 15 units after adding BottomPartDiff, and shrinks the
 * middle to 0.01, before AnimateWindowShow tweens them back. Hide tweens the parts out,
 * deactivates the object and restores the recorded world positions, while Close restores them at
 * once. The middle and bottom parts are null-checked everywhere, but the top part is used without
 * a check.
 */
namespace Minonix.Client.Gui.Views.New
{
	using System;
	using System.Collections;
	using Gui.Services;
	using UnityEngine;


	public abstract class CardDetailsPopup<T> : BasePopup where T : class, IValueObject
	{
		#region Inspector
		[SerializeField] protected Transform _topPartTransform;
		[SerializeField] protected Transform _middlePartTransform;
		[SerializeField] protected Transform _bottomPartTransform;
		#endregion
		/// <summary>
		/// Placement captured in Appear. Close and AnimateWindowHide write these values back so the
		/// next Appear starts from the laid-out state.
		/// </summary>
		private Vector3 _topStartPosition;
		private Vector3 _middleStartScale;
		private Vector3 _middleStartPosition;
		private Vector3 _bottomStartPosition;

		/// <summary>
		/// Resting local positions the show tween moves toward; the bottom one already includes
		/// BottomPartDiff.
		/// </summary>
		private Vector3 _topLocalPosition;
		private Vector3 _middleLocalPosition;
		private Vector3 _bottomLocalPosition;

		protected abstract void Init(T model);


		protected T ViewModel
		{
			// Null when ValueObject is not a T, because of the as cast.
			get { return ValueObject as T; }
		}

		public bool IsHidden { get; set; }

		/// <summary>
		/// Added to the bottom part's local position in Appear. With a diff of (0,-2,0) and the
		/// part at y 3, the bottom rests at y 1 and its tween starts at y -14.
		/// </summary>
		public Vector3 BottomPartDiff { get; set; }

		protected override void OnEnable()
		{
			base.OnEnable();
			// The close button stays disabled until AppearComplete runs at the end of the show
			// animation.
			_closeButton.enabled = false;

		}

		public void Show(T model, Action onHideAction = null)
		{
			// Hands the model to the subclass; the animation is started separately through Appear.
			Init(model);
		}



		public override void Close()
		{
			// Puts the parts back at the placement captured in Appear, undoing any offset or
			// half-finished tween.
			_topPartTransform.position = _topStartPosition;
			if (_middlePartTransform != null)
			{
				_middlePartTransform.position = _middleStartPosition;
				// The local position is written after the world position, so the recorded local
				// position is the one that remains.
				_middlePartTransform.localPosition = _middleLocalPosition;
				_middlePartTransform.localScale = _middleStartScale;
			}
			if (_bottomPartTransform != null)
			{
				_bottomPartTransform.position = _bottomStartPosition;
			}
			base.Close();
			IsHidden = false;
		}

		/// <summary>
		/// Start placement is captured in Appear rather than here.
		/// </summary>
		protected override void InitStartPosition() { }

		#region ProtectedMethods
		public override void Appear()
		{
			// Must run before the offsets below, so the restore values hold the untouched layout.
			_topStartPosition = _topPartTransform.position;
			if (_middlePartTransform != null)
			{
				_middleStartScale = _middlePartTransform.localScale;
				_middleStartPosition = _middlePartTransform.position;
				_middleLocalPosition = _middlePartTransform.localPosition;
			}

			if (_bottomPartTransform != null)
			{
				_bottomStartPosition = _bottomPartTransform.position;
				_bottomLocalPosition = _bottomPartTransform.localPosition;

				_bottomLocalPosition = _bottomLocalPosition + BottomPartDiff;
				// Starts 15 units below the resting spot; the show tween brings it up.
				_bottomPartTransform.localPosition = new Vector3(_bottomLocalPosition.x, _bottomLocalPosition.y - 15f, _bottomLocalPosition.z);
			}
			_topLocalPosition = _topPartTransform.localPosition;
			_topPartTransform.localPosition = new Vector3(_topLocalPosition.x, _topLocalPosition.y + 20f, _topLocalPosition.z);
			if (_middlePartTransform != null)
			{
				// The middle starts nearly invisible and grows only after the outer parts have
				// landed.
				_middlePartTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			}

			StartCoroutine(AnimateWindowShow());
		}



		public override IEnumerator AnimateWindowShow()
		{
			// Stops tweens still running from an earlier show or hide so they do not act on the
			// same transforms as the new ones.
			Go.killAllTweensWithTarget(_topPartTransform);
			if (_middlePartTransform != null)
			{
				Go.killAllTweensWithTarget(_middlePartTransform);
			}
			if (_bottomPartTransform != null)
			{
				Go.killAllTweensWithTarget(_bottomPartTransform);
				Go.to(_bottomPartTransform, 0.5f, new GoTweenConfig().localPosition(_bottomLocalPosition).setEaseType(GoEaseType.BackInOut));
			}
			Go.to(_topPartTransform, 0.5f, new GoTweenConfig().localPosition(_topLocalPosition).setEaseType(GoEaseType.BackInOut));
			// Waits for the 0.5 s slide before the middle part scales and moves over 0.35 s.
			yield return new WaitForSeconds(0.5f);
			if (_middlePartTransform != null)
			{
				Go.to(_middlePartTransform, 0.35f, new GoTweenConfig().scale(_middleStartScale).setEaseType(GoEaseType.BackOut));
				Go.to(_middlePartTransform, 0.35f, new GoTweenConfig().localPosition(_middleLocalPosition).setEaseType(GoEaseType.BackInOut));
			}

			// AppearComplete comes 0.2 s later, 0.7 s after the start.
			yield return new WaitForSeconds(0.2f);
			AppearComplete();
		}


		public override void Hide()
		{
			IsHidden = true;
			_closeButton.enabled = false;

			// A coroutine cannot be started on an inactive object, so in that case IsHidden is set
			// but no animation or hide-complete callback runs.
			if (!gameObject.activeInHierarchy) return;

			StartCoroutine(AnimateWindowHide());
		}


		public override IEnumerator AnimateWindowHide()
		{
			Go.killAllTweensWithTarget(_topPartTransform);
			if (_middlePartTransform != null)
			{
				Go.killAllTweensWithTarget(_middlePartTransform);
			}
			if (_bottomPartTransform != null)
			{
				Go.killAllTweensWithTarget(_bottomPartTransform);
			}
			// Targets mirror the start offsets from Appear: top 20 up, bottom 15 down, middle
			// scaled to 0.01.
			Go.to(_topPartTransform, 0.5f, new GoTweenConfig().localPosition(new Vector3(_topLocalPosition.x, _topLocalPosition.y + 20f, _topLocalPosition.z)).setEaseType(GoEaseType.BackInOut));
			if (_bottomPartTransform != null)
			{
				Go.to(_bottomPartTransform, 0.5f, new GoTweenConfig().localPosition(new Vector3(_bottomLocalPosition.x, _bottomLocalPosition.y - 15f, _bottomLocalPosition.z)).setEaseType(GoEaseType.BackInOut));
			}
			if (_middlePartTransform != null)
			{
				Go.to(_middlePartTransform, 0.4f, new GoTweenConfig().scale(new Vector3(0.01f, 0.01f, 0.01f)).setEaseType(GoEaseType.BackIn));
			}

			yield return new WaitForSeconds(0.5f);
			// The object is deactivated before positions are restored, so the reset happens out of
			// view.
			this.gameObject.SetActive(false);
			_topPartTransform.position = _topStartPosition;
			if (_middlePartTransform != null)
			{
				_middlePartTransform.position = _middleStartPosition;
				_middlePartTransform.localPosition = _middleLocalPosition;
				_middlePartTransform.localScale = _middleStartScale;
			}
			if (_bottomPartTransform != null)
			{
				_bottomPartTransform.position = _bottomStartPosition;
			}
			// Listeners are told only after the parts are back in their start placement.
			InvokeOnHideViewComplete(this);
		}

		public override void AppearComplete()
		{
			// Re-enabled here, matching the disable in OnEnable and Hide.
			_closeButton.enabled = true;
			base.AppearComplete();
		}
		#endregion

		public Transform TopPartTransform
		{
			get { return _topPartTransform; }
		}
		public Transform MiddlePartTransform
		{
			get { return _middlePartTransform; }
		}
		public Transform BottomPartTransform
		{
			get { return _bottomPartTransform; }
		}

	}
}
