/*
 * Screen for editing the current champion's deck. OnLoad shows the shared window and sets up the
 * champion card and page indicator, then LoadData fills two deck views (guardians and spells) and
 * three pool lists. Insert and remove events from the deck views keep a running card count that
 * the champion card displays. On unload the cards are read back from the deck views and sent
 * through UpdateDeckSignal together with the current champion. Clicks on filled deck slots go out
 * through OnDeckViewClickSignal, and tutorial mode blocks them.
 */
namespace Minonix.Client.Gui.Views.Screens
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Minonix.Client.Common;
    using Minonix.Client.Common.Models;
    using Minonix.Client.Core;
    using Minonix.Client.Gui.Services;
    using Minonix.Client.Gui.Views.New;
    using Minonix.Client.Gui.Views.New.DeckBuilder;
    using Minonix.Client.Gui.Views.New.DeckBuilder.Filters;
    using Minonix.Client.Gui.Views.Popup;
    using Minonix.Client.Gui.Views.Screens.SelectChampion;
    using Minonix.Client.Gui.Widgets;

    using JetBrains.Annotations;

    using Motor.Protocol.Messages;

    using strange.extensions.signal.impl;

    using UnityEngine;

    public class DeckBuilderScreenView : ScreenBase
    {
        [UsedImplicitly]
        [SerializeField]
        private ChampionCardView _championCardView;

        [UsedImplicitly]
        [SerializeField]
        private DeckView _guardiansDeckView;

        [UsedImplicitly]
        [SerializeField]
        private DeckView _spellsDeckView;

        [UsedImplicitly]
        [SerializeField]
        private GuardiansPoolList _guardiansList;

        [UsedImplicitly]
        [SerializeField]
        private SpellsPoolList _spellsList;

        [UsedImplicitly]
        [SerializeField]
        private ArtifactsPoolList _artifactsPoolList;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIToggleButtonGroup _changeTabsView;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIAccordion _accordion;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _colorDamagesBtn;

        [UsedImplicitly]
        [SerializeField]
        private PageIndicatorControl _pageIndicator;

        /// <summary>
        /// Running total of cards in both deck views. LoadData sets it and the insert and remove
        /// handlers change it by one; writes go through SetCardsInSlot so the champion card stays
        /// in step.
        /// </summary>
        private int _cardsInSlot;

        /// <summary>
        /// The signals are created in the constructor, so they exist before Awake wires up events
        /// and before anything can dispatch or listen on them.
        /// </summary>
        public DeckBuilderScreenView()
        {
            UpdateDeckSignal = new Signal<GameChampion, GameUnit[], GameSpell[]>();
            ChangeDeckButtonClickSignal = new Signal();
            OnDeckViewClickSignal = new Signal<DeckSlotView>();
        }

        /// <summary>
        /// Read from user info on every access and never cached, so the champion dispatched on
        /// unload is whichever one is current at that moment.
        /// </summary>
        public GameChampion CurrentChampion
        {
            get
            {
                return App.UserInfo.UserChampions.CurrentChampion;
            }
        }

        public GuardiansPoolList GuardiansList
        {
            get
            {
                return _guardiansList;
            }
        }

        public SpellsPoolList SpellsList
        {
            get
            {
                return _spellsList;
            }
        }

        [UsedImplicitly]
        [Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly]
        [Inject]
        public IApp App { get; set; }

        /// <summary>
        /// Each write also pushes the value to the champion card. The ++ and -- in the handlers
        /// read through the getter and then write through the setter, so every change refreshes the
        /// display. Example: LoadData with 8 guardians and 5 spells sets 13, and one insert makes
        /// it 14.
        /// </summary>
        public int SetCardsInSlot
        {
            get
            {
                return _cardsInSlot;
            }

            set
            {
                _cardsInSlot = value;
                _championCardView.SetDeckSize(_cardsInSlot);
            }
        }

        /// <summary>
        /// When true, clicking the champion card or a deck slot does nothing.
        /// </summary>
        public bool IsTutorial { get; set; }

        internal Signal<GameChampion, GameUnit[], GameSpell[]> UpdateDeckSignal { get; set; }

        internal Signal ChangeDeckButtonClickSignal { get; set; }

        internal Signal<DeckSlotView> OnDeckViewClickSignal { get; set; }

        public override void OnLoad(Action onComplete = null)
        {
            // The shared window singleton is titled and shown here; OnUnload hides it again.
            WindowView.Instance.TitleKey = "window_deck_title";
            WindowView.Instance.Show(true);

            // The card gets the total deck capacity here; the current card count reaches it later
            // through SetCardsInSlot from LoadData.
            _championCardView.Init(CurrentChampion, App.UserInfo.UserChampions.TotalDeckSize);

            // The page count includes only slots that hold a champion, while the loop below uses
            // each slot's position in the full slot list.
            int countChampionOnSlot = App.UserInfo.UserChampions.ChampionsSlot.Count(slot => slot.ChampionId != null);
            _pageIndicator.SetPageCount(countChampionOnSlot);
            for (int i = 0; i < App.UserInfo.UserChampions.ChampionsSlot.Count; i++)
            {
                // The loop does not stop at the first match, so if several slots are flagged
                // current, the last one is selected.
                if (App.UserInfo.UserChampions.ChampionsSlot[i].IsCurrent)
                {
                    _pageIndicator.SelectedIndex = i;
                }
            }

            // The base load runs only after the window and widgets are prepared.
            base.OnLoad(onComplete);
        }

        public override string GetTitle()
        {
            return "Deck Builder";
        }

        /// <summary>
        /// A null deck list counts as zero cards. Example: deckGuardians null and deckSpells with 4
        /// items gives a count of 4.
        /// </summary>
        public void LoadData(List<GameUnit> freeGuardians, List<GameSpell> freeSpells, List<GameArtifact> artifacts, List<GameUnit> deckGuardians, List<GameSpell> deckSpells)
        {
            SetCardsInSlot = (deckGuardians == null ? 0 : deckGuardians.Count)
                             + (deckSpells == null ? 0 : deckSpells.Count);

            // Each deck view gets only its own card kind; the other list is passed as null.
            _guardiansDeckView.Init(App.UserInfo, deckGuardians, null);
            _spellsDeckView.Init(App.UserInfo, null, deckSpells);

            _guardiansList.Init(freeGuardians);
            _spellsList.Init(freeSpells);
            _artifactsPoolList.Init(artifacts);
        }

        public override void OnUnload(Action onComplete = null)
        {
            // The base unload runs first and the window is hidden before the deck is read.
            base.OnUnload(onComplete);
            WindowView.Instance.Hide();

            // Cards are taken from the deck views, not from the lists given to LoadData, so edits
            // made on this screen are what gets dispatched.
            GameUnit[] unitsInDeck = _guardiansDeckView.UnitsInDeck;
            GameSpell[] spellsInDeck = _spellsDeckView.SpellsInDeck;
            UpdateDeckSignal.Dispatch(CurrentChampion, unitsInDeck, spellsInDeck);
        }

        /// <summary>
        /// The same filter goes to all three pools, including the ones on hidden tabs, so switching
        /// tabs shows lists that are already filtered.
        /// </summary>
        public void Filter(CardFilterType filterType)
        {
            _guardiansList.OnFilter(filterType);
            _spellsList.OnFilter(filterType);
            _artifactsPoolList.OnFilter(filterType);
        }

        /// <summary>
        /// Every subscription made here has a matching removal in OnDestroy; keep the two lists in
        /// step when adding handlers.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _changeTabsView.OnChange += ChangeTabsViewOnOnChange;
            _championCardView.GetComponent<tk2dUIItem>().OnClick += ChampionCard_OnClickHandler;
            _guardiansDeckView.ItemClicked += GuardiansDeckView_ItemClickedHandler;
            _spellsDeckView.ItemClicked += SpellsDeckView_ItemClickedHandler;

            _guardiansDeckView.OnInsertCard += OnInsertCard;
            _spellsDeckView.OnInsertCard += OnInsertCard;

            _guardiansDeckView.OnRemoveCard += OnRemoveCard;
            _spellsDeckView.OnRemoveCard += OnRemoveCard;

            _accordion.ExpandCompleted += AccordionOnExpandCompleted;

            _colorDamagesBtn.OnClick += ColorDamagesBtnOnClickHandler;

            // The card filter panel is loaded from an asset path, made a child of this screen and
            // placed at a fixed local offset, so it is destroyed along with the screen.
            var help = HeroesAssetManager.Instance.GetAsset<GameObject>("DefaultResources/Prefabs/UI/New/CardFilterView.prefab");
            GameObject currentPage = (GameObject)Instantiate(help);
            currentPage.transform.parent = transform;
            currentPage.transform.localPosition = new Vector3(8.7f, -35.3f, -451f);
        }

        /// <summary>
        /// Handlers are detached before the base teardown, in the same order they were attached in
        /// Awake.
        /// </summary>
        protected override void OnDestroy()
        {
            _changeTabsView.OnChange -= ChangeTabsViewOnOnChange;
            _championCardView.GetComponent<tk2dUIItem>().OnClick -= ChampionCard_OnClickHandler;
            _guardiansDeckView.ItemClicked -= GuardiansDeckView_ItemClickedHandler;
            _spellsDeckView.ItemClicked -= SpellsDeckView_ItemClickedHandler;

            _guardiansDeckView.OnInsertCard -= OnInsertCard;
            _spellsDeckView.OnInsertCard -= OnInsertCard;

            _guardiansDeckView.OnRemoveCard -= OnRemoveCard;
            _spellsDeckView.OnRemoveCard -= OnRemoveCard;

            _accordion.ExpandCompleted -= AccordionOnExpandCompleted;

            _colorDamagesBtn.OnClick -= ColorDamagesBtnOnClickHandler;

            base.OnDestroy();
        }

        private void ColorDamagesBtnOnClickHandler()
        {
            // Opens the colour damages popup through SetView with a fresh value object on every
            // click.
            ViewManager.SetView("ColorDamagesPopup", new Popup.ColorDamagesPopup.ColorDamagesPopupVo());
        }

        /// <summary>
        /// Expanding the accordion moves the layout, so the drop areas of the spell deck slots
        /// recompute their bounds. Only the spell deck's slots are refreshed.
        /// </summary>
        private void AccordionOnExpandCompleted(tk2dUIAccordion accordion, tk2dUIAccordionItem item)
        {
            for (int i = 0; i < _spellsDeckView.Items.Length; i++)
            {
                _spellsDeckView.Items[i].Settings.DropArea.RecalculateBounds();
            }
        }

        /// <summary>
        /// Tab 0 shows guardians, 1 spells and 2 artifacts. Any other index hides all three pools.
        /// </summary>
        private void ChangeTabsViewOnOnChange(tk2dUIToggleButtonGroup toggleButtonGroup)
        {
            _guardiansList.gameObject.SetActive(toggleButtonGroup.SelectedIndex == 0);
            _spellsList.gameObject.SetActive(toggleButtonGroup.SelectedIndex == 1);
            _artifactsPoolList.gameObject.SetActive(toggleButtonGroup.SelectedIndex == 2);
        }

        /// <summary>
        /// Both deck views share this handler and the one below; the arguments are ignored and only
        /// the total count changes.
        /// </summary>
        private void OnInsertCard(DeckView deckView, DeckSlotView deckSlotView)
        {
            SetCardsInSlot++;
        }

        private void OnRemoveCard(DeckView deckView, DeckSlotView deckSlotView)
        {
            SetCardsInSlot--;
        }

        /// <summary>
        /// Opens the champion selection screen, unless tutorial mode is on.
        /// </summary>
        private void ChampionCard_OnClickHandler()
        {
            if (IsTutorial)
            {
                return;
            }

            SelectChampionScreenView screen = NavigationService.GetScreen<SelectChampionScreenView>();
            NavigationService.Navigate(screen);
        }

        /// <summary>
        /// Empty slots and tutorial mode are ignored; any other slot is forwarded. The spells
        /// handler below applies the same check.
        /// </summary>
        private void GuardiansDeckView_ItemClickedHandler(DeckSlotView deckSlotView)
        {
            if (deckSlotView.IsEmpty || IsTutorial)
            {
                return;
            }

            OnDeckViewClickSignal.Dispatch(deckSlotView);
        }

        private void SpellsDeckView_ItemClickedHandler(DeckSlotView deckSlotView)
        {
            if (deckSlotView.IsEmpty || IsTutorial)
            {
                return;
            }

            OnDeckViewClickSignal.Dispatch(deckSlotView);
        }
    }
}
