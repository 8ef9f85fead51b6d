/*
 * Card details popup for a champion, built on the three-part CardDetailsPopup animation.
 * Initialize passes the value object to Show, whose Init sets the big icon, the details list, the
 * deck button and the find-it tab. The to-deck button closes all views and opens champion
 * selection; during a battle outside the Map scene it loads Map first and opens the screen from
 * there. Close runs the hide action stored by the latest Init.
 */
namespace Minonix.Client.Gui.Views.New
{
	using Assets;
	using Minonix.Client.Core;
	using Minonix.Client.Core.Singleton;
	using Minonix.Client.Core.UI.Tabs;
	using Minonix.Client.Gui.Services;
	using Minonix.Client.Gui.Views.Champions;
	using Minonix.Client.Gui.Views.New.FindIt;
	using Minonix.Client.Gui.Views.Popup.PopupVO;
	using Minonix.Client.Gui.Views.Screens.SelectChampion;
	using Minonix.Client.Notifications.NewsNotification;
	using Minonix.Client.Scene;
	using JetBrains.Annotations;
	using global::Scripts.Factory;
	using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.SceneManagement;


    public sealed class ChampionCardDetailsPopup : CardDetailsPopup<ChampionCardDetailsVO>
	{
		[Inject, UsedImplicitly]
		public INavigationService NavigationService { get; private set; }
		[Inject, UsedImplicitly]
		public IViewManager ViewManager { get; private set; }
		[Inject, UsedImplicitly]
		public IApp App { get; private set; }

		[SerializeField, UsedImplicitly]
		private ChampionDetailsList _championDetailsList;
		[SerializeField, UsedImplicitly]
		private FindItView _findItView;
		[SerializeField, UsedImplicitly]
		private TabsController _tabsController;
        [SerializeField, UsedImplicitly]
		private tk2dUIItem _toDeckBtn;

		private BigChampionIconView _championIconView;
		private UnityAction _onHideAction;

		public override void Initialize()
		{
			base.Initialize();
			// The direct cast throws if the value object is not a ChampionCardDetailsVO.
			Show((ChampionCardDetailsVO)ValueObject);
		}

		/* Close the Popup, executes any passed in on hide action */
		public override void Close()
		{
			base.Close();

			if (_onHideAction != null)
			{
				_onHideAction();
			}
		}

		/* Awake is called when the script instance is being loaded. */
		protected override void Awake()
		{
			base.Awake();
			var factory = new ChampionFactory();

			_championIconView = factory.GetBigChampionIconView();
			// The icon is placed under the child named "Champion" and scaled to 1.6 times.
			var parent = transform.FindChild("Champion");
			_championIconView.transform.parent = parent;
			_championIconView.transform.localScale = Vector3.one * 1.6f;
		}

        protected override void OnEnable()
        {
            base.OnEnable();
            // Subscribed on enable and removed on disable, so reopening the popup does not add a
            // second handler.
            this._toDeckBtn.OnClick += this.OnToDeck;
        }

		protected override void OnDisable()
		{
			this._toDeckBtn.OnClick -= this.OnToDeck;
			base.OnDisable();
		}

		/* Init Popup with data */
		protected override void Init(ChampionCardDetailsVO cardDetails)
		{
			_championIconView.Init(cardDetails.CardChampion.Identifier);

			// Replaced on each Init, so a null action in the new data clears the previous one.
			_onHideAction = cardDetails.OnHideAction;

            this._toDeckBtn.gameObject.SetActive(cardDetails.ShowDeckBtn);
            _championDetailsList.Init(cardDetails.CardChampion, this.App.UserInfo.UserChampions.TotalDeckSize);
            
            // Unless the data asks to keep the new flag, viewing the card removes it from the
            // new-cards cache.
            if (!cardDetails.SaveFlagNew)
            {
                NewCardsPublisher.Instance.RemoveCardIdFromCache(cardDetails.CardChampion.BaseId.ToString(), SubscriberType.ChampionsType);
            }
            
			// Tab 0 is selected first. With find-it entries the tabs are shown and the icon sits
			// at y 2.5; otherwise the tabs are hidden and the icon sits at y 1.5.
			_tabsController.SetPage(0);
			if (cardDetails.FindChampionIns != null && cardDetails.FindChampionIns.Count > 0)
			{
				_championIconView.transform.localPosition = new Vector3(0, 2.5f, 0);
				_tabsController.SetActive(true);
				_findItView.ApplyModel(cardDetails.FindChampionIns);
			}
			else
			{
				_championIconView.transform.localPosition = new Vector3(0, 1.5f, 0);
				_tabsController.SetActive(false);
			}
		}

        private void OnToDeck()
        {
		    // Unsubscribes first, so repeated clicks during navigation act only once; OnEnable
		    // subscribes again.
		    this._toDeckBtn.OnClick -= this.OnToDeck;
            var data = this.ValueObject as ChampionCardDetailsVO;

			if (data != null)
			{
				NewCardsPublisher.Instance.RemoveCardIdFromCache(data.CardChampion.BaseId.ToString(), SubscriberType.ChampionsType);
			    // Outside battle it navigates directly. In battle it navigates directly only when
			    // Map is already the active scene; otherwise it loads Map and pushes a handler
			    // that opens the screen after loading.
			    if (!data.IsBattleNow)
			    {
			        ViewManager.CloseAllViews(true);
			        var screen = NavigationService.GetScreen<SelectChampionScreenView>();
			        NavigationService.Navigate(screen);
			    }
			    else
			    {
			        ViewManager.CloseAllViews(true);
			        if (SceneManager.GetActiveScene().name == "Map")
			        {
			            var screen = NavigationService.GetScreen<SelectChampionScreenView>();
			            NavigationService.Navigate(screen);
			        }
			        else
			        {
			            SceneLoader.Instance.LoadScene("Map").PushHandler(new OpenScreenHandler<SelectChampionScreenView>());
			        }
			    }
			}
			else
			{
				// Without card data it still closes every view and opens champion selection.
				ViewManager.CloseAllViews(true);
				var screen = NavigationService.GetScreen<SelectChampionScreenView>();
				NavigationService.Navigate(screen);
			}
        }


	}
}
