/*
 * Abstract base for the battle-end popup, which fills itself with a panel loaded on demand. Awake
 * builds a BattleEndFactory on the popup's transform, and Init asks it for the panel matching
 * Data.BattleEndContentType or reuses one already loaded. When the panel arrives it receives the
 * popup's click signals, OnPopupInit lets the mediator scale the view and pass data through
 * InitData, and the subclass's StartShow plays it.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup
{
	public abstract class BattleEndPopup : HeroesPopup<BattleEndPopupVo>
	{
		/// <summary>
		/// Duration in seconds that the content panels use to slide their buttons in.
		/// </summary>
		public static float ShowBtnsTime = 0.5f;

		public event Action OnPopupInit;

		[UsedImplicitly]
		[SerializeField]
		private GameObject _animation;

		protected BattleEndContent _battleEndContent;
	    private BattleEndFactory _battleEndFactory;

		internal readonly Signal<BattleEndContentType> OnContinueClick = new Signal<BattleEndContentType>();
        internal readonly Signal OnTryAgainClick = new Signal();
        internal readonly Signal OnRevengeClick = new Signal();

		public bool IsPopupInit
		{
			get; set;
		}

		public Vector3 ScaleProp
		{
			get; set;
		}

        public GameObject Animation
        {
            get { return _animation; }
        }

		/// <summary>
		/// Left empty so the base popup's completion step runs only from OnContentCreated, after
		/// the content panel exists.
		/// </summary>
		public override void OnInitComplete()
		{
			
		}

	    internal void InitData(params object[] list)
	    {
            // Needs the panel to exist, so it is meant to be called from an OnPopupInit handler;
            // list holds extra values for the panel, such as the mission's energy cost.
            _battleEndContent.Init(Data.BattleReward, list);
	    }

        protected override void Awake()
        {
            base.Awake();
            _battleEndFactory = new BattleEndFactory(transform);
        }

	    protected override void Init()
		{
		    if (_battleEndContent == null)
		    {
		        _battleEndFactory.CreateContent(Data.BattleEndContentType, OnCreateComplete);
		    }
		    else
		    {
                OnContentCreated();
		    }
		}

        protected override void OnDestroy()
        {
            base.OnDestroy();
            IsPopupInit = false;

            if (_battleEndContent != null)
            {
                Destroy(_battleEndContent);
            }
        }

		/// <summary>
		/// Overridden with an empty body, so the Android back button does nothing while this popup
		/// is open.
		/// </summary>
		protected override void EventControllerOnAndroidBackClick(bool flag)
		{
			
		}

		protected abstract void StartShow();

        /// <summary>
        /// The order matters: OnPopupInit subscribers (the mediator) scale the view, set ScaleProp
        /// and call InitData, so they must run before the scale is applied and StartShow plays the panel.
        /// </summary>
        private void OnContentCreated()
        {
            IsPopupInit = true;

            if (OnPopupInit != null)
            {
                OnPopupInit.Invoke();
            }

            // Vector3.zero is the default and means no handler set a scale; the panel then keeps
            // its own.
            if (ScaleProp != Vector3.zero)
            {
                _battleEndContent.transform.localScale = ScaleProp;
            }

            base.OnInitComplete();

            StartShow();
        }

        private void OnCreateComplete(BattleEndContent battleEndContent)
        {
            _battleEndContent = battleEndContent;

            // The panel gets the popup's own Signal objects, so its button clicks dispatch
            // straight to the mediator's listeners.
            _battleEndContent.OnContinueClick = OnContinueClick;
            _battleEndContent.OnTryAgainClick = OnTryAgainClick;
            _battleEndContent.OnRevengeClick = OnRevengeClick;

            OnContentCreated();
        }
	}

	public class BattleEndPopupVo : IValueObject
	{
		public string Name
		{
			get; set;
		}

		public bool IsDebug
		{
			get; set;
		}

		public BattleReward BattleReward
		{
			get; set;
		}

		public BattleEndContentType BattleEndContentType
		{
			get; set;
		}
	}
}
