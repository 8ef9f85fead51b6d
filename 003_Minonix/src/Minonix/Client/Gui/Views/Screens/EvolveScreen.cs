/*
 * Drives the guardian evolve screen. On enable it shows either the max-evolve state or the
 * before/after cards, the required artifacts and the evolve button, and it takes next-evolve data
 * from App.UserInfo.UnitEvolveData or requests it through _screenView.GetDataForEvolve. An evolve
 * runs as a chain of callbacks: DoEvolve dispatches the request, and OnEvolveComplete consumes the
 * cards and starts the first animation. The card view's first-part event then shows a confirm
 * button, a click on it or on the block-screen background starts the second animation, and the
 * second-part event rebuilds the screen through InitEvolve. Handlers attach and detach themselves
 * along the way so each click is handled once.
 */
namespace Minonix.Client.Gui.Views.Screens
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    using Minonix.Client.Common.Models;
    using Minonix.Client.Core;
    using Minonix.Client.Gui.Services;
    using Minonix.Client.Gui.Views.New;
    using Minonix.Client.Gui.Views.Popup;
    using Minonix.Client.Gui.Views.Popup.PopupVO;
    using Minonix.Client.Market.BuySuccessActions;
    using Minonix.Client.Scripts.Core.Services;
    using Minonix.Client.Statistics.Events;
    using Minonix.Client.Statistics.Signals;

    using JetBrains.Annotations;

    using Motor.Model;
    using Motor.Protocol.Messages;

    using SmartLocalization.Editor;

    using strange.extensions.signal.impl;

    using UnityEngine;

    using UnitExt = Minonix.Client.Common.ModelsExt.UnitExt;

    public class EvolveScreen : global::Scripts.Common.View
    {
        [SerializeField] private EvolvedCardView _evolvedCardView;

        [SerializeField] private UpgradeEvolveScreenView _screenView;

        [SerializeField] private LocalizedText _skillText;

        [SerializeField] private CardsForEvolve _cardsForEvolve;

        [SerializeField] private EvolveButton _evolveButton;

        /// <summary>
        /// Objects switched off together by SetContentVisible when the guardian is at max evolve,
        /// and switched back on otherwise.
        /// </summary>
        [SerializeField] private GameObject[] _contentForDisable;

        [SerializeField] private GameObject _tabLight;

        /// <summary>
        /// Delay in seconds that StartShowCardAfterEvolve waits between setting the left card to
        /// the evolved guardian and starting the next animation step.
        /// </summary>
        private float _betweenSetLeftAndStartUnlockRight = 0.2f;

        private GameUnit _evolvedUnit;

        /// <summary>
        /// The last popup opened from this screen; OnPopupClose detaches from it and re-attaches
        /// the evolve click.
        /// </summary>
        private AbstractView _popup;

        /// <summary>
        /// Invoked after the second evolve animation ends and the screen has been rebuilt; it may
        /// be null.
        /// </summary>
        public Action OnEvolveCompleteAction;

        [UsedImplicitly, Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly, Inject]
        public IApp App { get; set; }

        [UsedImplicitly, Inject]
        public ISettings Settings { get; set; }

        [UsedImplicitly, Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        /// <summary>
        /// When true, an evolve click goes through the tutorial evolve signal instead of checking
        /// artifacts and coins.
        /// </summary>
        public bool IsTutorialNow { get; set; }

        protected override void OnEnable()
        {
            base.OnEnable();
            WindowView.Instance.TitleKey = "window_evolve_title";
            _cardsForEvolve.OnBuyClickSignal.AddListener(OnBuyArtifact);
            _evolveButton.UpgradeEvolveLevelLabel.OnBtnClick.AddListener(OnGoToUpgradeClick);
            _screenView.DoEvolveSignal.AddListener(TryEvolve);
            _tabLight.gameObject.SetActive(false);
            InitEvolve();
            // These two events drive the second half of the evolve sequence and are detached in
            // OnDisable.
            _evolvedCardView.OnCompleteFirstPartAction += OnCompleteFirstPartAction;
            _evolvedCardView.OnCompleteSecondPartAction += OnCompleteSecondPartAction;
        }

        private void OnDisable()
        {
            // Resets the flags and click handlers that an evolve may have left at any point of its
            // sequence, so the next OnEnable starts over; removing a delegate that is not attached
            // has no effect.
            _cardsForEvolve.AfterEvolve = false;
            _screenView.Inited = false;
            _evolveButton.OnClick -= EvolveButtonOnClick;
            _evolveButton.OnClick -= OnContinueClick;
            _screenView.BlockScreen.Background.OnClick -= OnContinueClick;
            _cardsForEvolve.OnBuyClickSignal.RemoveListener(OnBuyArtifact);
            _evolveButton.UpgradeEvolveLevelLabel.OnBtnClick.RemoveListener(OnGoToUpgradeClick);
            _screenView.DoEvolveSignal.RemoveListener(TryEvolve);
            _evolveButton.Cost = 0;

            _evolvedCardView.OnCompleteFirstPartAction -= OnCompleteFirstPartAction;
            _evolvedCardView.OnCompleteSecondPartAction -= OnCompleteSecondPartAction;

            _evolvedCardView.RevertChanges();
        }
        
        private void InitEvolve()
        {
            InitSkillText();
            // Clears any before/after state left on the card view by an earlier evolve before the
            // current guardian is shown.
            _evolvedCardView.RevertChanges();
            // At max evolve only the evolved card is shown, the content list is hidden, and no
            // next-evolve data is requested.
            if (UnitExt.IsMaxEvolve(_screenView.Guardian))
            {
                _screenView.Inited = true;
                _evolvedCardView.InitUnitAfter(_screenView.Guardian);
                _evolvedCardView.OnMaxEvolve();
                _evolveButton.OnMaxEvolve(UnitExt.IsMaxLevel(_screenView.Guardian, this.Settings.BaseWeightsSettings));
                SetContentVisible(false);
            }
            else
            {
                SetContentVisible(true);
                _evolvedCardView.InitUnitBefore(_screenView.Guardian);
                // Next-evolve data is cached per guardian id; on a miss the reply arrives in
                // OnGetDataForEvolve, which caches it and then finishes the same setup.
                if (App.UserInfo.UnitEvolveData.ContainsKey(_screenView.GuardianId))
                {
                    InitNextEvolveData(App.UserInfo.UnitEvolveData[_screenView.GuardianId]);
                }
                else
                {
                    _screenView.GetDataForEvolve.Dispatch(OnGetDataForEvolve);
                }
            }
        }

        private void OnGetDataForEvolve(GetUnitUpgradeInfoSuccess nextEvolveData)
        {
            // Only the first reply for an id is stored, but the data passed in is still used for
            // display even if another entry was cached.
            if (!App.UserInfo.UnitEvolveData.ContainsKey(_screenView.GuardianId))
            {
                App.UserInfo.UnitEvolveData.Add(_screenView.GuardianId, nextEvolveData);
            }
            InitNextEvolveData(nextEvolveData);
        }

        private void InitNextEvolveData(GetUnitUpgradeInfoSuccess nextEvolveData)
        {
            // The right-hand card shows the unit that the server reply gives as the result of the
            // next evolve.
            GameUnit unitAfterEvolve = App.GameFactory.CreateGameUnit(nextEvolveData.Unit);
            _evolvedCardView.InitUnitAfter(unitAfterEvolve);
            _cardsForEvolve.gameObject.SetActive(true);
            Evolve currentEvolve = _screenView.Guardian.CurrentEvolve;
            _cardsForEvolve.Init(currentEvolve.Artifacts);
            // AfterEvolve is set by DoEvolve and DoTutorialEvolve and cleared in OnDisable, so the
            // unlock effect plays only when this setup follows an evolve made while the screen
            // stayed enabled.
            if (_cardsForEvolve.AfterEvolve)
                _cardsForEvolve.Unlock();
            // The button price comes from the reply's Coins value, and TryEvolve compares the
            // wallet against it.
            InitEvolveButton(nextEvolveData.Coins);
            _screenView.Inited = true;
            // Tells listeners the screen is ready; Inited is cleared again when an evolve starts.
            if (_screenView.OnInit != null)
                _screenView.OnInit();
        }

        private void InitEvolveButton(int evolveCost)
        {
            _evolveButton.Cost = evolveCost;
            // Below max level the button only shows a warning with the level cap for the current
            // rarity, and no click handler is attached.
            if (UnitExt.IsMaxLevel(_screenView.Guardian, this.Settings.BaseWeightsSettings))
            {
                // At max level, any needed artifact with a gem price of 0 hides the button. For
                // example, artifacts priced 10 and 0 hide it, while 10 and 20 make it clickable.
                foreach (var pair in _cardsForEvolve.ArtifactsNeededList)
                {
                    if (pair.Key.BuyPriceInGems == 0)
                    {
                        _evolveButton.Hide();
                        return;
                    }
                }
                _evolveButton.OnMaxLevel();
                _evolveButton.OnClick += EvolveButtonOnClick;
            }
            else
            {
                var currentEvolve = _screenView.Guardian.CurrentEvolve;
                _evolveButton.OnNotMaxLevel(
                    LocalizedTextKey.EvolveLevelWarning, 
                    UnitExt.GetMaxLevel(_screenView.Guardian, currentEvolve.Rarity, this.Settings.BaseWeightsSettings));
            }
        }

        private void OnGoToUpgradeClick()
        {
            // Detaches itself before navigating, so a second click during the switch is not
            // handled.
            _evolveButton.UpgradeEvolveLevelLabel.OnBtnClick.RemoveListener(OnGoToUpgradeClick);
            _screenView.GoTo(UpdateType.Upgrade);
        }

        private void InitSkillText()
        {
            // Builds the localization key from the guardian's skill id; an id of 12 gives
            // "skill_12_desc".
            _skillText.UpdateValue("skill_" + _screenView.Guardian.InfoSkillId + "_desc");
        }

        private void EvolveButtonOnClick()
        {
            // The handler detaches itself first so repeated clicks are ignored. The branches that
            // do not start an evolve re-attach it, either directly or through OnPopupClose.
            _evolveButton.OnClick -= EvolveButtonOnClick;
            if (IsTutorialNow)
            {
                DoTutorialEvolve();
            }
            else if (_cardsForEvolve.IsAllArtifacts)
            {
                TryEvolve();
            }
            else
            {
                // Sums BuyPriceInGems over the needed artifact keys. Prices 10 and 15 give 25 and
                // open the purchase popup, while a sum of 0 only re-attaches the click.
                int needResources = 0;
                foreach (var pair in _cardsForEvolve.ArtifactsNeededList)
                {
                    needResources += pair.Key.BuyPriceInGems;
                }
                
                if (needResources != 0)
                {
                    // OnCompleteBuyArtifacts is passed as the purchase callback and re-initialises
                    // the artifact slots from the current evolve.
                    ViewManager.AddView("OutOfResourcesPopup", new OutOfResourcesVO
                    {
                        OutOfResourcesType = Popup.OutOfResources.OutOfResourcesType.Artifacts,
                        OnBuyCompleteActionType = Popup.OutOfResources.OnBuyCompleteActionType.DoEvolve,
                        ArtifactsForEvolve = _cardsForEvolve.ArtifactsNeededList,
                        CardIdForUpgrade = _screenView.Guardian.Identifier.ToString(),
                        OnCompleteBuyAction = OnCompleteBuyArtifacts
                    });
                    // Closing the popup re-attaches the evolve click through OnPopupClose; if the
                    // view is not found, the click stays detached.
                    _popup = ViewManager.GetView("OutOfResourcesPopup");
                    if (_popup)
                    {
                        _popup.OnCloseView += OnPopupClose;
                    }
                }
                else
                {
                    _evolveButton.OnClick += EvolveButtonOnClick;
                }
            }
        }

        private void OnCompleteBuyArtifacts()
        {
            Evolve currentEvolve = _screenView.Guardian.CurrentEvolve;
            _cardsForEvolve.Init(currentEvolve.Artifacts);
        }

        private void TryEvolve()
        {
            // Also reached from _screenView.DoEvolveSignal. With too few coins a coins popup
            // opens, and closing it re-attaches the evolve click.
            if (App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins) >= _evolveButton.Cost)
            {
                DoEvolve();
            }
            else
            {
                ViewManager.AddView(
                    "NotEnoughResourcesPopup",
                    new NotEnoughResourcesVO
                    {
                        Type = Popup.NotEnoughResources.NotEnoughResourcesType.Coins, 
                        NotEnoughResourcesActionType = NotEnoughResourcesActionType.Evolve
                    }
                );
                _popup = ViewManager.GetView("NotEnoughResourcesPopup");
                if (_popup)
                {
                    _popup.OnCloseView += OnPopupClose;
                }
            }
        }

        /// <summary>
        /// Mirrors DoEvolve, but it dispatches the tutorial signal, which carries no artifacts, and
        /// attaches no back-button handler.
        /// </summary>
        private void DoTutorialEvolve()
        {
            _cardsForEvolve.AfterEvolve = true;
            _screenView.Inited = false;
            _screenView.SetBlockScreen(0.1f);
            _evolveButton.Hide();
            _screenView.EvolveTutorialUnitSignal.Dispatch(OnEvolveComplete);
        }

        public void DoEvolve()
        {
            // AfterEvolve makes the next InitNextEvolveData play the unlock effect, and Inited
            // stays false until the screen is rebuilt.
            _cardsForEvolve.AfterEvolve = true;
            _screenView.Inited = false;
            _screenView.SetBlockScreen(0.1f);
            _evolveButton.Hide();
            // The reply arrives in OnEvolveComplete with the evolved unit.
            _screenView.EvolveUnitSignal.Dispatch(_cardsForEvolve.EvolveArtifacts, OnEvolveComplete);

            // While the evolve runs, the back button only hides the block screen, once.
            _screenView.BackButton.OnClick += BackButtonOnClick;
        }

        private void BackButtonOnClick()
        {
            _screenView.BackButton.OnClick -= BackButtonOnClick;
            _screenView.HideBlockScreen();
        }

        private void OnEvolveComplete(GameUnit evolvedUnit)
        {
            // Only a non-null unit continues the sequence.
            if (evolvedUnit != null)
            {
                // The statistic is sent with the identifier of the guardian before that guardian
                // is replaced by the evolved unit.
                SendStatisticEventSignal.Dispatch(StatisticsEventType.EvolveSuccess, _screenView.Guardian.Identifier);

                _screenView.Guardian = evolvedUnit;
                var maxEvolve = UnitExt.IsMaxEvolve(_screenView.Guardian);
                if (!maxEvolve)
                {
                    // Requests data for the following evolve now, so it can be cached while the
                    // animations play; StartShowCardAfterEvolve and InitEvolve read it from the
                    // cache.
                    _screenView.GetDataForEvolve.Dispatch(OnGetDataForEvolveAfterAnim);
                }

                // The first card animation starts only after the artifact cards have been
                // consumed.
                _cardsForEvolve.UseCards(
                    () => {
                        _screenView.SetBlockScreen(0.5f);
                        _evolvedCardView.FirstAnimation(maxEvolve);
                    }
                );
            }
        }

        /// <summary>
        /// Only caches the reply; the display is updated later from the cache in
        /// StartShowCardAfterEvolve.
        /// </summary>
        private void OnGetDataForEvolveAfterAnim(GetUnitUpgradeInfoSuccess nextEvolveData)
        {
            if (!App.UserInfo.UnitEvolveData.ContainsKey(_screenView.GuardianId))
            {
                App.UserInfo.UnitEvolveData.Add(_screenView.GuardianId, nextEvolveData);
            }
        }

        private void OnCompleteFirstPartAction()
        {
            // Called by the card view when the first animation ends: it hides the artifact slots
            // and brings the button in as a confirm button.
            _cardsForEvolve.gameObject.SetActive(false);
            _evolveButton.MakeConfirmBtn(true);
            _evolveButton.OnShowBtnAction += OnButtonShow;
            _evolveButton.Show(-15, 5);
        }

        private void OnButtonShow()
        {
            // The continue handlers are attached only once the button has finished showing, so
            // clicks made while it appears are not handled.
            _evolveButton.OnShowBtnAction -= OnButtonShow;
            _evolveButton.OnClick += OnContinueClick;
            _screenView.BlockScreen.Background.OnClick += OnContinueClick;
        }

        private void OnContinueClick()
        {
            // Either the button or the background can continue the sequence, and both handlers are
            // removed so that only the first click counts.
            _evolveButton.OnClick -= OnContinueClick;
            _screenView.BlockScreen.Background.OnClick -= OnContinueClick;
            _evolvedCardView.SecondAnimation(OnCompleteMoveCardToLeft);
            _evolveButton.Hide();
        }

        private void OnCompleteMoveCardToLeft(AbstractGoTween abstractGoTween)
        {
            _screenView.SetBlockScreen(0.1f);
            // The left card is reset to the evolved guardian, which is now stored in
            // _screenView.Guardian.
            _evolvedCardView.InitUnitBefore(_screenView.Guardian);

            StartCoroutine(StartShowCardAfterEvolve());
        }

        private IEnumerator StartShowCardAfterEvolve()
        {
            yield return new WaitForSeconds(_betweenSetLeftAndStartUnlockRight);
            // If the follow-up data is not cached yet, the right card keeps its current unit and
            // the next step still runs.
            if (App.UserInfo.UnitEvolveData.ContainsKey(_screenView.GuardianId))
            {
                GameUnit unitAfterEvolve = App.GameFactory.CreateGameUnit(App.UserInfo.UnitEvolveData[_screenView.GuardianId].Unit);
                _evolvedCardView.InitUnitAfter(unitAfterEvolve);
            }
            _evolvedCardView.SecondAnimationNextStep();
        }

        private void OnCompleteSecondPartAction()
        {
            // Ends the sequence: InitEvolve rebuilds the screen for the evolved guardian, then the
            // block screen is hidden and the listener is told.
            InitEvolve();
            _screenView.HideBlockScreen();
            if (OnEvolveCompleteAction != null)
                OnEvolveCompleteAction();
        }

        private void SetContentVisible(bool flag)
        {
            foreach (var content in _contentForDisable)
            {
                content.SetActive(flag);
            }
        }

        private void OnBuyArtifact(int artifactId, int needCount)
        {
            // Runs when an artifact slot dispatches its id and missing count; artifacts with a gem
            // price of 0 are ignored.
            if (this.Settings.BaseArtifacts[artifactId].BuyPriceInGems != 0)
            {
                // The evolve click is detached while the popup is open. InitEvolve, passed as the
                // callback, re-attaches it through InitEvolveButton when the guardian is at max
                // level and needs no unpriced artifact.
                _evolveButton.OnClick -= EvolveButtonOnClick;
                var artifact = this.Settings.BaseArtifacts[artifactId];
                // The popup gets a copy of the base artifact with Count set to the missing amount.
                var gameArtifact = new GameArtifact()
                {
                    Id = artifact.Id,
                    Identifier = artifact.Identifier,
                    Rarity = artifact.Rarity,
                    BuyPriceInGems = artifact.BuyPriceInGems,
                    Count = needCount
                };
                ViewManager.AddView("OutOfResourcesPopup", new OutOfResourcesVO
                {
                    OutOfResourcesType = Popup.OutOfResources.OutOfResourcesType.Artifact,
                    Amount = needCount,
                    Artifact = gameArtifact,
                    CardIdForUpgrade = _screenView.Guardian.Identifier.ToString(),
                    CallbackAction = InitEvolve
                });
            }
        }

        private void OnPopupClose(AbstractView view)
        {
            // Detaches from the popup held in _popup, which is the last one opened here.
            _popup.OnCloseView -= OnPopupClose;
            _evolveButton.OnClick += EvolveButtonOnClick;
        }
    }
}
