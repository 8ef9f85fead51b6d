/*
 * Runs the screen that evolves one spell card. On load it resets the card animation, then shows
 * either the final-evolve state or the required artifacts and a coin price, and arms the evolve
 * button. A click checks artifacts first and then coins, and opens a purchase popup for whatever
 * is lacking. Otherwise it dispatches EvolveSpellSignal and waits for OnEvolveComplete. That
 * callback consumes the cards and starts EvolvedCardView's two-part animation, whose completion
 * callbacks step through a continue tap and a card move, then back to InitEvolve for the next
 * level. Button handlers are added and removed at each step, so a click does only what the current
 * step expects.
 */
using Minonix.Client.Battle;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Market;
using Minonix.Client.Market.BuySuccessActions;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using strange.extensions.signal.impl;
using System;
using System.Collections;
using UnityEngine;
using Motor.Shared;

namespace Minonix.Client.Gui.Views.Screens
{
    public class EvolveSpellScreenView : ScreenBase
    {
        /// <summary>
        /// Dispatching DoEvolveSpellSignal runs TryEvolve while the view is enabled.
        /// EvolveSpellSignal is raised only by DoEvolve. GetEvolveCostSignal carries the spell id
        /// when no price is cached.
        /// </summary>
        internal readonly Signal DoEvolveSpellSignal = new Signal();
        internal readonly Signal EvolveSpellSignal = new Signal();
        internal readonly Signal< ObjectId> GetEvolveCostSignal = new Signal<ObjectId>();

        [SerializeField] private EvolvedCardView _evolvedCardView;
        [SerializeField] private EvolveButton _evolveButton;
        [SerializeField] private CardsForEvolve _cardsForEvolve;
        [SerializeField] private GameObject[] _contentForDisable;
        [SerializeField] private BlockScreen _blockScreen;
        [UsedImplicitly, Inject] public IViewManager ViewManager { get; set; }
        [UsedImplicitly, Inject] public IApp App { get; set; }
        [UsedImplicitly, Inject] public ISettings Settings { get; set; }
        [UsedImplicitly, Inject] public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        internal GameSpell GameSpell { get; set; }

        private AbstractView _popup;
        /// <summary>
        /// Seconds StartShowCardAfterEvolve waits between refilling the left card and revealing the
        /// next evolve on the right.
        /// </summary>
        private float _betweenSetLeftAndStartUnlockRight = 0.2f;

        /// <summary>
        /// Must run before OnLoad, because InitEvolve reads GameSpell. It also fills the left card
        /// with the current spell.
        /// </summary>
        public void Initialize(GameSpell unit)
        {
            GameSpell = unit;
            _evolvedCardView.InitSpellBefore(GameSpell);
        }

        public override void OnLoad(Action onComplete = null)
        {
            // The window frame is shown before the base load. InitEvolve runs last, so it sees the
            // loaded state.
            WindowView.Instance.Show(true);
            base.OnLoad(onComplete);
            InitEvolve();
        }

        public override void OnUnload(Action onComplete = null)
        {
            base.OnUnload(onComplete);
            WindowView.Instance.Hide();
            // Also clears the dimming overlay so that a dimmed state does not remain after the
            // screen closes.
            HideBlockScreen();
        }

        public override string GetTitle()
        {
            return "EvolveSpellScreenView";
        }

        public void SetBlockScreen(float grayValue = 0.1f)
        {
            // grayValue sets the strength of the dimming. HideBlockScreen passes 0 for the same
            // call.
            _blockScreen.SetBlock(grayValue, 0.2f);
        }

        public void HideBlockScreen()
        {
            _blockScreen.SetBlock(0, 0.2f);
        }

        public void OnGetEvolveCost(int cost)
        {
            // Receives a price that was not in UserInfo.SpellEvolvePrices. It takes the same path
            // as a cached price.
            SetEvolveCostData(cost);
        }

        public void DoEvolve()
        {
            // Marks that an evolve has happened, so the next InitEvolve calls Unlock on the
            // artifact cards. The button is hidden before the dispatch so it cannot be pressed
            // again while the request is pending.
            _cardsForEvolve.AfterEvolve = true;
            SetBlockScreen();
            _evolveButton.Hide();
            EvolveSpellSignal.Dispatch();
        }

        public void OnEvolveComplete(Motor.Protocol.Messages.UserSpell userSpell)
        {
            // A null result returns at once and leaves the screen as DoEvolve left it.
            if (userSpell == null)
            {
                return;
            }

            // Replaces the model with the evolved spell, so the later steps (IsMaxEvolve,
            // InitSpellBefore, InitNextEvolveGuardian) show the new state.
            GameSpell = App.GameFactory.CreateGameSpell(userSpell);
            SendStatisticEventSignal.Dispatch(StatisticsEventType.EvolveSpellSuccess, GameSpell.Identifier);
            // After the card-use animation, the overlay darkens to 0.5 and the card view starts.
            // Passing IsMaxEvolve hides the card back when this evolve was the last one.
            _cardsForEvolve.UseCards(() =>
            {
                SetBlockScreen((0.5f));
                _evolvedCardView.FirstAnimation(GameSpell.IsMaxEvolve());
            });
        }

        protected override void EventControllerOnAndroidBackClick(bool flag)
        {
            base.EventControllerOnAndroidBackClick(flag);
            HideBlockScreen();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            WindowView.Instance.TitleKey = LocalizedTextKey.WindowEvolveSpell.ToString();
            // Evolve-button click handlers are not added here. InitEvolveButton and the animation
            // steps add them, and OnDisable removes every one of them.
            _cardsForEvolve.OnBuyClickSignal.AddListener(OnBuyArtifact);
            DoEvolveSpellSignal.AddListener(TryEvolve);
            _evolvedCardView.OnCompleteFirstPartAction += OnCompleteFirstPartAction;
            _evolvedCardView.OnCompleteSecondPartAction += OnCompleteSecondPartAction;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Clearing AfterEvolve and Cost makes the next opening start as a fresh screen.
            _cardsForEvolve.AfterEvolve = false;
            _evolveButton.OnClick -= EvolveButtonOnClick;
            _evolveButton.OnClick -= OnContinueClick;
            _blockScreen.Background.OnClick -= OnContinueClick;
            _cardsForEvolve.OnBuyClickSignal.RemoveListener(OnBuyArtifact);
            DoEvolveSpellSignal.RemoveListener(TryEvolve);
            _evolveButton.Cost = 0;
            _evolvedCardView.OnCompleteFirstPartAction -= OnCompleteFirstPartAction;
            _evolvedCardView.OnCompleteSecondPartAction -= OnCompleteSecondPartAction;
            _evolvedCardView.RevertChanges();
        }

        private void InitEvolve()
        {
            // Card transforms return to their captured start values before the right card is
            // refilled.
            _evolvedCardView.RevertChanges();
            InitNextEvolveGuardian();

            // At final evolve there is no next level, so the artifact and price content is hidden
            // and the card shows its max-level effect.
            if (GameSpell.IsMaxEvolve())
            {
                SetContentVisible(false);
                _evolvedCardView.OnMaxEvolve();
                _evolveButton.OnMaxEvolve(true);
            }
            else
            {
                SetContentVisible(true);
                _cardsForEvolve.gameObject.SetActive(true);
                var info = GameSpell.CurrentEvolve;
                _cardsForEvolve.Init(info.Artifacts);

                // Unlock runs only on re-entry after an evolve, not on first open.
                if (_cardsForEvolve.AfterEvolve)
                {
                    _cardsForEvolve.Unlock();
                }

                var minHero = info.MinHeroLevel;
                // Level gate. For example, with MinHeroLevel 10 and level 9, the button shows the
                // required level and gets no click handler. At level 10 the price comes from the
                // cache or is requested.
                if (App.UserInfo.Progress.LevelInfo.Level >= minHero)
                {
                    if (App.UserInfo.SpellEvolvePrices.ContainsKey(GameSpell.Id))
                    {
                        SetEvolveCostData(App.UserInfo.SpellEvolvePrices[GameSpell.Id]);
                    }
                    else
                    {
                        GetEvolveCostSignal.Dispatch(GameSpell.Id);
                    }
                }
                else
                {
                    _evolveButton.OnNotMaxLevel(LocalizedTextKey.SpellEvolveUserMinLevel, minHero);
                }
            }
        }

        private void SetEvolveCostData(int count)
        {
            // Cost is set before InitEvolveButton, because TryEvolve later compares coins against
            // _evolveButton.Cost.
            _evolveButton.Cost = count;
            InitEvolveButton();
        }

        private void InitNextEvolveGuardian()
        {
            var nextEvolve = GameSpell.GetNextEvolve();
            // The right card previews the following evolve: index EvolveIndex + 1, in the spell's
            // mana color.
            _evolvedCardView.InitSpellAfter(nextEvolve, GameSpell.EvolveIndex + 1, GameSpell.ManaColor);
        }

        private void InitEvolveButton()
        {
            var minHero = GameSpell.CurrentEvolve.MinHeroLevel;
            if (App.UserInfo.Progress.LevelInfo.Level >= minHero)
            {
                _evolveButton.OnMaxLevel();
                // EvolveButtonOnClick removes itself on entry, so it is added again here on each
                // pass through InitEvolveButton.
                _evolveButton.OnClick += EvolveButtonOnClick;
            }
            else
            {
                _evolveButton.OnNotMaxLevel(LocalizedTextKey.SpellEvolveUserMinLevel, minHero);
            }
        }

        private void EvolveButtonOnClick()
        {
            // Detaches first so that taps during popups do nothing. The else branch or
            // OnPopupClose re-attaches it.
            _evolveButton.OnClick -= EvolveButtonOnClick;
            if (_cardsForEvolve.IsAllArtifacts)
            {
                TryEvolve();
            }
            else
            {
                // Adds one BuyPriceInGems per entry in the needed list. For example, missing
                // artifacts priced 5 and 0 give 5 and open the popup. If every price is 0, no
                // popup opens and the button is simply re-armed.
                var artifactsPrice = 0;
                foreach (var item in _cardsForEvolve.ArtifactsNeededList)
                {
                    artifactsPrice += item.Key.BuyPriceInGems;
                }

                if (artifactsPrice != 0)
                {
                    // The popup offers the whole missing list. After a purchase,
                    // OnCompleteBuyArtifacts rebuilds the slots.
                    ViewManager.AddView("OutOfResourcesPopup", new OutOfResourcesVO
                    {
                        OutOfResourcesType = OutOfResourcesType.Artifacts,
                        OnBuyCompleteActionType = OnBuyCompleteActionType.DoSpellEvolve,
                        ArtifactsForEvolve = _cardsForEvolve.ArtifactsNeededList,
                        CardIdForUpgrade = GameSpell.BaseId + "_s",
                        OnCompleteBuyAction = OnCompleteBuyArtifacts
                    });

                    // The popup is fetched after AddView so its close can re-arm the evolve
                    // button.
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
            // Refreshes the artifact slots from the current evolve so the bought artifacts show.
            var info = GameSpell.CurrentEvolve;
            _cardsForEvolve.Init(info.Artifacts);
        }

        private void TryEvolve()
        {
            _evolveButton.OnClick -= EvolveButtonOnClick;
            // Compares coins with the cost on the button. For example, 500 coins against a cost of
            // 600 opens the coin popup instead of evolving.
            if (App.UserInfo.Wallet.GetCurrencyValue(CurrencyType.Coins) >= _evolveButton.Cost)
            {
                DoEvolve();
            }
            else
            {
                ViewManager.AddView("NotEnoughResourcesPopup", new NotEnoughResourcesVO
                {
                    Type = NotEnoughResourcesType.Coins,
                    NotEnoughResourcesActionType = NotEnoughResourcesActionType.Evolve
                });

                _popup = ViewManager.GetView("NotEnoughResourcesPopup");
                if (_popup)
                {
                    _popup.OnCloseView += OnPopupClose;
                }
            }
        }

        private void OnCompleteFirstPartAction()
        {
            // The first animation has finished. The artifact row hides and the button returns as a
            // confirm button.
            _cardsForEvolve.gameObject.SetActive(false);
            _evolveButton.MakeConfirmBtn(true);
            // Clicks are accepted only once the show has finished, through OnButtonShow.
            _evolveButton.OnShowBtnAction += OnButtonShow;
            _evolveButton.Show(-15, 5);
        }

        private void OnButtonShow()
        {
            _evolveButton.OnShowBtnAction -= OnButtonShow;
            _evolveButton.OnClick += OnContinueClick;
            // Either the button or the dimmed background continues the sequence.
            _blockScreen.Background.OnClick += OnContinueClick;
        }

        private void OnContinueClick()
        {
            // Both continue handlers are removed, so one tap advances once. The next step starts
            // when the button has finished hiding.
            _evolveButton.OnClick -= OnContinueClick;
            _blockScreen.Background.OnClick -= OnContinueClick;
            _evolveButton.OnHideActionBtn += OnHideBtn;
            _evolveButton.Hide();
        }

        private void OnHideBtn()
        {
            _evolveButton.OnHideActionBtn -= OnHideBtn;
            // Restores normal button mode, then moves the card. OnCompleteMoveCardToLeft runs when
            // the move finishes.
            _evolveButton.MakeConfirmBtn(false);
            _evolvedCardView.SecondAnimation(OnCompleteMoveCardToLeft);
        }

        private void OnCompleteMoveCardToLeft(AbstractGoTween abstractGoTween)
        {
            SetBlockScreen();
            // The left card now shows the evolved spell. The right card is refilled after the
            // delay in StartShowCardAfterEvolve.
            _evolvedCardView.InitSpellBefore(GameSpell);
            StartCoroutine(StartShowCardAfterEvolve());
        }

        private IEnumerator StartShowCardAfterEvolve()
        {
            yield return new WaitForSeconds(_betweenSetLeftAndStartUnlockRight);
            InitNextEvolveGuardian();
            _evolvedCardView.SecondAnimationNextStep();
        }

        private void OnCompleteSecondPartAction()
        {
            // Rebuilds the whole screen for the new level, including the max-evolve check, then
            // removes the overlay.
            InitEvolve();
            HideBlockScreen();
        }

        private void SetContentVisible(bool flag)
        {
            foreach (var go in _contentForDisable)
            {
                go.SetActive(flag);
            }
        }

        private void OnBuyArtifact(int artifactId, int needCount)
        {
            // Only artifacts with a nonzero gem price open the popup. Free ones are ignored.
            if (Settings.BaseArtifacts[artifactId].BuyPriceInGems != 0)
            {
                _evolveButton.OnClick -= EvolveButtonOnClick;
                var art = Settings.BaseArtifacts[artifactId];

                // A one-off model for the popup, with Count set to the amount still needed.
                var tempArt = new GameArtifact
                {
                    Id = art.Id,
                    Identifier = art.Identifier,
                    Rarity = art.Rarity,
                    BuyPriceInGems = art.BuyPriceInGems,
                    Count = needCount
                };

                ViewManager.AddView("OutOfResourcesPopup", new OutOfResourcesVO
                {
                    OutOfResourcesType = OutOfResourcesType.Artifact,
                    Amount = needCount,
                    Artifact = tempArt,
                    CardIdForUpgrade = GameSpell.Id + "_s",
                    CallbackAction = InitEvolve
                });
            }
        }

        private void OnPopupClose(AbstractView view)
        {
            // Unhooks from the popup that opened it, then re-arms the evolve button.
            if (_popup)
            {
                _popup.OnCloseView -= OnPopupClose;
            }
            _evolveButton.OnClick += EvolveButtonOnClick;
        }
    }
}
