/*
 * Base class for IScreen views. It holds the flags a navigation service sets on a view and leaves
 * loading, showing, hiding and closing to subclasses. Appear, hide and close events are raised
 * through protected invokers. It also sets the view's z position from the SystemPopup tag and
 * IsAddToTop.
 */
using System;
using UnityEngine;
using Minonix.Client.Gui.Config;
using Assets.Scripts;

using Assets.Scripts.Gui.Services;

namespace Minonix.Client.Gui.Services
{
	public abstract class AbstractView : global::Scripts.Common.View, IScreen
	{
		protected const int AnimStep = 30;
		protected const float AnimTime = 0.5f;
		protected const int TopViewIndex = -40;
		protected const int NormalViewIndex = -10;
		protected const int SystemViewIndex = -60;

		protected Vector3 ViewStartPosition;

		private Transform _transform;

		#region IScreen implementation

		public string Name { get; set; }

		public IValueObject ValueObject { get; set; }

		public bool IsActiveNow { get; set; }
		public bool IsAddToTop { get; set; }
		public bool IsHideAnother { get; set; }
		public bool ShowViewOnHide { get; set; }
		public bool ForceClose { get; set; }

		public virtual void Initialize()
		{
			// The transform is assigned before InitStartPosition so subclass code can read it
			// through ViewTransform.
			ViewTransform = transform;
			InitStartPosition();
		}

		public abstract void OnInitComplete();
		public abstract void Appear();

		public abstract void Hide();
		public abstract void Close();
		public abstract string GetTitle();
		public abstract void OnLoad(Action onComplete = null);
		public abstract void OnUnload(Action onComplete = null);

		#endregion

		public event Action OnAppearViewComplete;
		public event Action<AbstractView> OnHideViewComplete;
		public event Action<AbstractView> OnCloseView;

		public bool IsAddedCloseCallback { get; set; }

		public Transform ViewTransform
		{
			get
			{
				if (_transform == null)
				{
					_transform = base.transform;
				}
				return _transform;
			}
			set { _transform = value; }
		}

		protected override void Awake()
		{
			base.Awake();

			// Keeps the current x and y but takes z from PositionZ at Awake time, so setting
			// IsAddToTop later does not change this stored position.
			ViewStartPosition = new Vector3(ViewTransform.position.x, ViewTransform.position.y, PositionZ);
		}

		public void ChangeDepth(bool isUp)
		{
			// Moves z only between -40 and -10; it never sets the SystemPopup value of -60.
			ViewTransform.position = new Vector3(ViewTransform.position.x, ViewTransform.position.y, isUp ? TopViewIndex : NormalViewIndex);
		}

		protected float PositionZ
		{
			get
			{
				return (gameObject.tag == "SystemPopup") ? SystemViewIndex : (IsAddToTop ? TopViewIndex : NormalViewIndex);
			}
		}

		protected abstract void InitStartPosition();

		protected virtual void InvokeOnAppearViewComplete()
		{
			// Copying the delegate to a local before the null check means the value that is
			// checked is the one that gets invoked.
			var handler = OnAppearViewComplete;
			if (handler != null) handler();
		}

		protected virtual void InvokeOnHideViewComplete(AbstractView view)
		{
			var handler = OnHideViewComplete;
			if (handler != null) handler(view);
		}

		protected virtual void InvokeOnCloseView(AbstractView view)
		{
			var handler = OnCloseView;
			if (handler != null) handler(view);
		}

		internal void RestoreDefault()
		{
			// Only these four placement flags are cleared; IsActiveNow and IsAddedCloseCallback
			// keep their values.
			IsAddToTop = false;
			IsHideAnother = false;
			ShowViewOnHide = false;
			ForceClose = false;
		}
	}
}
