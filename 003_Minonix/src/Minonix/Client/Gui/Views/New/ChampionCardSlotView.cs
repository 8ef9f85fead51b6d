/*
 * Draggable scroll list slot for a champion in deck building. Init stores the ChampionData, locks
 * the slot when the champion already has a user slot, and shows the locked overlay. Dragging is
 * allowed only when neither the slot nor the locked overlay applies, and then the small icon is
 * set. SetInDeck switches the lock and dragging together and clears the new marker. Awake builds
 * the icon from the factory the constructor creates, and OnDestroy disposes that factory.
 */
namespace Minonix.Client.Gui.Views.New
{
	using Minonix.Client.Gui.Views.Champions;
	using Minonix.Client.Gui.Views.Screens;
	using Minonix.Client.Gui.Views.Screens.SelectChampion.Domain;
	using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
	using JetBrains.Annotations;
	using global::Scripts.Factory;
	using UnityEngine;

	public class ChampionCardSlotView : BaseScrollViewItem
	{
		[SerializeField, UsedImplicitly]
		private DeckSlotLocker _deckSlotLocker;

		[SerializeField, UsedImplicitly]
		private GameObject _lockedGameObject;
        
		[SerializeField, UsedImplicitly]
		private GameObject _newsNotification;

		private SmallChampionIconView _smallChampionIcon;

		private readonly ChampionFactory _championFactory;

		public ChampionCardSlotView()
		{
			this._championFactory = new ChampionFactory();
		}

		public ChampionData ChampionData { get; private set; }
        protected override Vector3 DragPosition
        {
            // The drag position is the minimum corner of the collider's bounds.
            get { return Collider.bounds.min; }
        }

        public void Init(ChampionData championData)
		{
			this.ChampionData = championData;
			this._deckSlotLocker.SetLock(this.ChampionData.GameChampion.UserChampion.UserChampionSlot != null, false);
			this._lockedGameObject.SetActive(this.ChampionData.Locked);
			this.IsDraggable = this.ChampionData.GameChampion.UserChampion.UserChampionSlot == null && !this.ChampionData.Locked;


			if (championData == null) return;
			if (championData.GameChampion == null) return;

			// Champions built from a unit pass both identifiers to the icon.
			if (!championData.GameChampion.IsFromUnit)
			{
				_smallChampionIcon.Init(championData.GameChampion.Identifier);
			}
			else
			{
				_smallChampionIcon.Init(championData.GameChampion.Identifier, championData.GameChampion.FullIdentifier);
			}
		}
        public void SetInDeck(bool flag, bool anim = false)
        {
            _deckSlotLocker.SetLock(flag, anim);
            // In the deck means locked and not draggable; out of the deck means the reverse.
            IsDraggable = !flag;
            SetNew(false);
        }

        public void SetNew(bool isNew)
        {
            // The new marker is optional; slots without it do nothing in SetNew.
            if (_newsNotification != null)
            {
                _newsNotification.SetActive(isNew);
            }
        }

        #region Protected Methods

        protected override void Awake()
		{
			base.Awake();
			DetachShiftCm = 0.7f;
			_smallChampionIcon = _championFactory.GetSmallChampionIconView();
			_smallChampionIcon.transform.SetParent(transform);
			// Creates the small icon once per slot and places it at a fixed offset with its front
			// panel off.
			_smallChampionIcon.transform.localPosition = new Vector3(2.17f, 1.2f, 0);
			_smallChampionIcon.SetEnableFrontPanel(false);
		}

		[UsedImplicitly]
		private void OnDestroy()
		{
			_championFactory.Dispose();
		}
		#endregion
	}
}
