/*
 * Connects the select-champion view to the server request for picking a champion. An add request
 * is sent straight away with price 0. A change request is also sent at once when free. A paid
 * change first shows the confirmation question and stores the two champion ids until the player
 * answers. Every outcome ends in exactly one call to the view: OnSelectChampionComplete on
 * success, or OnSelectChampionCancel on cancel, failure or too few gems. That call finishes or
 * reverses the card animation the pool list started.
 */
using Minonix.Client.Actions;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Factory;
using Minonix.Client.Gui.Views;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Screens.SelectChampion.Domain;
using Minonix.Client.Market.BuySuccessActions;
using Minonix.Client.Scripts.Core.Services;
using Motor.Model;
using Motor.Protocol.Messages;
using strange.extensions.mediation.impl;

using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.SelectChampion
{
    public class SelectChampionScreenMediator : Mediator
    {
        [Inject]
        public SelectChampionScreenView View { get; set; }

        [Inject]
        public IViewManager ViewManager { get; set; }

        [Inject]
        public IDataService DataService { get; set; }

        [Inject]
        public ISettings Settings { get; set; }

        [Inject]
        public IApp App { get; set; }

        /// <summary>
        /// Gem price of a paid change, read once at registration from the game settings.
        /// </summary>
        private int _changeChampionPriceInGems;
        /// <summary>
        /// Hold the ids of a pending change while the confirmation question is open.
        /// </summary>
        private int _newChamponId;
        private int? _oldChampionId;

        public override void OnRegister()
        {
            _changeChampionPriceInGems = Settings.GameSettings.ChampionChangePrice;

            View.ChangeChampionQuestion.InitChangeCost(_changeChampionPriceInGems);
            View.ChangeChampionQuestion.OnChangeSignal.AddListener(OnChanceChampionConfirmHandler);
            View.ChangeChampionQuestion.OnCancelSignal.AddListener(OnChangeChampionCancelHandler);

            View.ChangeChampionSignal.AddListener(OnChangeChampionSignalHandler);
            View.AddChampionSignal.AddListener(OnAddChampionSignal);
        }

        /// <summary>
        /// Adds a champion to an empty slot: no old champion and price 0.
        /// </summary>
        private void OnAddChampionSignal(int championId)
        {
            DataService.SelectChampion(championId, null, 0, () =>{
                View.OnSelectChampionComplete();
            }, OnSelectChampionFail);
        }

        private void OnChangeChampionSignalHandler(int newChampionId, int? oldChampionId, bool isFree)
        {
            _newChamponId = newChampionId;
            _oldChampionId = oldChampionId;
            if (isFree)
            {
                DataService.SelectChampion(_newChamponId, _oldChampionId, 0, OnSelectChampionSuccess,
                    OnSelectChampionFail);
            }
            else
            {
                View.ChangeChampionQuestion.Show();
            }
        }

        private void OnChangeChampionCancelHandler()
        {
            View.ChangeChampionQuestion.Hide();
            View.OnSelectChampionCancel();
        }

        /// <summary>
        /// Gems are checked on the client before sending. If they are short, the card is returned
        /// and the not-enough-resources popup opens without any request being made.
        /// </summary>
        private void OnChanceChampionConfirmHandler()
        {
            if (App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Gems) < _changeChampionPriceInGems)
            {
                View.ChangeChampionQuestion.Hide();
                View.OnSelectChampionCancel();

                ViewManager.AddView(ViewType.NotEnoughResourcesPopup, new NotEnoughResourcesVO()
                {
                    Type = Popup.NotEnoughResources.NotEnoughResourcesType.Gems,
                    NotEnoughResourcesActionType = NotEnoughResourcesActionType.SelectChampion,
                });
            }
            else
            {
                DataService.SelectChampion(_newChamponId, _oldChampionId, _changeChampionPriceInGems, OnSelectChampionSuccess,
                    OnSelectChampionFail);
            }
        }

        private void OnSelectChampionSuccess()
        {
            View.ChangeChampionQuestion.Hide();
            View.OnSelectChampionComplete();
        }

        /// <summary>
        /// A server rejection also returns the card. Only a not-enough-money reason additionally
        /// opens the gems popup.
        /// </summary>
        private void OnSelectChampionFail(SelectChampionFail.FailedReason reason)
        {
            Debug.LogError("OnSelectChampionFail " + reason);
            View.ChangeChampionQuestion.Hide();
            View.OnSelectChampionCancel();

            if (reason == SelectChampionFail.FailedReason.NotEnoughMoney)
            {
                ViewManager.AddView(ViewType.NotEnoughResourcesPopup, new NotEnoughResourcesVO()
                {
                    Type = Popup.NotEnoughResources.NotEnoughResourcesType.Gems,
                    NotEnoughResourcesActionType = NotEnoughResourcesActionType.SelectChampion, 
                });
            }
        }

        /// <summary>
        /// Removes exactly the listeners added in OnRegister.
        /// </summary>
        public override void OnRemove()
        {
            View.ChangeChampionQuestion.OnChangeSignal.RemoveListener(OnChanceChampionConfirmHandler);
            View.ChangeChampionQuestion.OnCancelSignal.RemoveListener(OnChangeChampionCancelHandler);

            View.ChangeChampionSignal.RemoveListener(OnChangeChampionSignalHandler);
            View.AddChampionSignal.RemoveListener(OnAddChampionSignal);
        }
    }
}
