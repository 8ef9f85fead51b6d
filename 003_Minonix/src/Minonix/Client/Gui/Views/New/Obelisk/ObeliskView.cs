/*
 * Shows one obelisk as a scroll-list item: its title, its price, its currency icon and a roulette
 * of its unit and spell cards, each marked collected when the user owns a unit or spell with the
 * same BaseId. Awake caches the user info that Init and AllCardCollected read, so it must run
 * before Init. Spin starts the roulette and swaps the spin button for the stop button. Stop turns
 * a draw result into a roulette index, and once the roulette raises SpinStoppedEvent,
 * StopAnimation updates the drawn card and restores the buttons. UpdateDeck hides the spin button
 * whenever every card is collected.
 */
using System;
using System.Collections;
using System.Linq;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Views.New.Obelisk.Domain;
using Minonix.Client.Gui.Views.New.Obelisk.Factory;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.New.Obelisk
{
    public class ObeliskView : BaseScrollViewItem
    {
        /// <summary>
        ///     Only for initialization by scroll view
        ///     DON'T bind it
        /// </summary>
        public Signal OnUpdateContentSignal
        {
            get { return _onUpdateContentSignal; }
            // Only the first non-null value sticks, so once an item has a signal, later
            // assignments are ignored.
            set { _onUpdateContentSignal = _onUpdateContentSignal ?? value; }
        }

        /// <summary>
        /// Set by Init and null before it; Update, Stop and the animations all read it.
        /// </summary>
        public Motor.Protocol.Messages.Obelisk CurrentObelisk { get; private set; }
        [Header("Prefab links")]
        [SerializeField][UsedImplicitly]
        private tk2dSprite _currencyImage;
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _spinButton;
        [SerializeField]
        [UsedImplicitly]
        private tk2dUIItem _stopButton;

        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _leftArrowButton;
        [UsedImplicitly]
        [SerializeField]
        private tk2dUIItem _rightArrowButton;

        [SerializeField]
        [UsedImplicitly]
        private Transform _tutorialButtonMarker;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _rareBackground;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _collectedBackground;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _spinBackground;

        [SerializeField]
        [UsedImplicitly]
        private ParticleSystem[] _buttonGlows;

        [SerializeField]
        [UsedImplicitly]
        private ObeliskCardRoulette _cardRoulette;

        [Header("Texts")]
        [SerializeField]
        [UsedImplicitly]
        private LocalizedText _titleText;

        [SerializeField]
        [UsedImplicitly]
        private Text _priceText;

        public tk2dUIItem SpinButton { get { return _spinButton; } }
        public tk2dUIItem StopButton { get { return _stopButton; } }
        public ObeliskCardRoulette CardRoulette { get { return _cardRoulette; } }
        /// <summary>
        /// Returns the same object as SpinButton.
        /// </summary>
        public tk2dUIItem BuyButton { get { return _spinButton; } }

        private TimeSpan _time;
        private Signal _onUpdateContentSignal;
        private UserInfo _userInfo;
        /// <summary>
        /// Stored by Stop and read later by StopAnimation, after the roulette has finished and
        /// raised SpinStoppedEvent.
        /// </summary>
        private Minonix.Client.Scripts.Core.Services.ObeliskDrawResult _lastDrawResult;
        /// <summary>
        /// Invoked at the end of SpinAnimation if a handler is assigned.
        /// </summary>
        public Action OnStartSpinAction;

        #region Public methods

        /// <summary>
        /// A null obelisk returns at once and leaves the view as it was.
        /// </summary>
        public void Init(Motor.Protocol.Messages.Obelisk obelisk, int index, IObeliskFactory factory)
        {
            if (obelisk == null)
                return;

            // The roulette gets its factory before any card is applied to it.
            _cardRoulette.Initialize(factory);

            CurrentObelisk = obelisk;

            _rareBackground.SetActive(CurrentObelisk.IsSpecial);

            // Builds the localization key from the id; for example, id 7 gives "obelisk_7_title".
            _titleText.UpdateValue("obelisk_" + CurrentObelisk.Id + "_title");
            // A price of 0 shows "FREE"; any other price shows its number, so 150 shows "150".
            _priceText.text = CurrentObelisk.Price == 0 ? "FREE" : CurrentObelisk.Price.ToString();
            
            // The currency enum name is lowercased. "gems" uses the crystal sprite at scale 1.3,
            // and any other currency uses "icon_<name>1" at scale 0.8, so a value named Coins
            // would load "icon_coins1".
            if (CurrentObelisk.Currency.ToString().ToLower() == "gems")
            {
                _currencyImage.SetSprite("icon_cristal");
                _currencyImage.scale = new Vector3(1.3f, 1.3f, 1.3f);
            }
            else
            {
                _currencyImage.SetSprite("icon_" + CurrentObelisk.Currency.ToString().ToLower() + "1");
                _currencyImage.scale = new Vector3(0.8f, 0.8f, 0.8f);
            }

            // Units go into the roulette before spells, and Stop relies on this order when it maps
            // a drawn spell to an index.
            if (obelisk.Units != null)
                for (var unitIndex = 0; unitIndex < obelisk.Units.Count; unitIndex++)
                {
                    var gameUnit = App.Instance.GameFactory.CreateGameUnit(obelisk.Units[unitIndex]);
                    // A unit counts as collected when any unit the user owns has the same BaseId.
                    var collected = _userInfo.Units.Values.Any(u => u.BaseId == obelisk.Units[unitIndex].BaseId);
                    var cardInfo = new CardInfo
                    {
                        GameUnit = gameUnit,
                        Collected = collected
                    };

                    _cardRoulette.ApplyItem(cardInfo);
                }

            if (obelisk.Spells != null)
                for (var spellIndex = 0; spellIndex < obelisk.Spells.Count; spellIndex++)
                {
                    var collected = _userInfo.Spells.Values.Any(s => s.BaseId == obelisk.Spells[spellIndex].BaseId);
                    var gameSpell = App.Instance.GameFactory.CreateGameSpell(obelisk.Spells[spellIndex]);
                    var cardInfo = new CardInfo
                    {
                        GameSpell = gameSpell,
                        Collected = collected,
                    };

                    _cardRoulette.ApplyItem(cardInfo);
                }

            // Runs only after every card has been applied, because it checks the whole deck and
            // then randomizes the roulette.
            UpdateDeck();
        }

        public void Spin()
        {
            _cardRoulette.Spin();
            SpinAnimation();
        }

        /// <summary>
        /// Units fill roulette indices 0 to Units.Count - 1 and spells follow them. With 3 units
        /// and the drawn spell at spell index 1, the roulette stops at 4. A guardian in the result
        /// is checked before a spell.
        /// </summary>
        public void Stop(Minonix.Client.Scripts.Core.Services.ObeliskDrawResult drawResult)
        {
            // Disabled at once so that a second tap cannot stop the roulette again.
            _stopButton.enabled = false;
            _lastDrawResult = drawResult;
            var itemindex = -1;
            if (drawResult.Guardian != null && CurrentObelisk.Units != null)
            {
                var index = CurrentObelisk.Units.FindIndex(u => u.BaseId == drawResult.Guardian.BaseId);
                itemindex = index;
            }
            else if (drawResult.Spell != null && CurrentObelisk.Spells != null)
            {
                var index = CurrentObelisk.Spells.FindIndex(u => u.BaseId == drawResult.Spell.BaseId);
                itemindex = (CurrentObelisk.Units != null? CurrentObelisk.Units.Count : 0) + index;
            }
            // A guardian that is not in the list gives -1, and the roulette then stops on the
            // first card instead.
            _cardRoulette.Stop(itemindex == -1 ? 0 : itemindex);
        }

        #endregion

        #region Unity methods

        protected override void Awake()
        {
            base.Awake();
            // Cached here because Init and AllCardCollected read it.
            _userInfo = App.Instance.UserInfo;
            // Init
            _spinButton.gameObject.SetActive(true);
            // Starts in the idle state: the spin button is shown and the stop button hidden.
            _stopButton.gameObject.SetActive(false);
        }

        [UsedImplicitly]
        private void OnEnable()
        {
            // Add event listeners
            _spinButton.OnClick += OnSpin;
            // Every subscription made here is removed in OnDisable, so handlers are not added
            // twice when the item is enabled again.
            _stopButton.OnClick += OnStop;
            _leftArrowButton.OnClick += OnLeftArrow;
            _rightArrowButton.OnClick += OnRightArrow;

            _cardRoulette.ItemSelectedEvent += OnRouletteItemSelectedEvent;
            _cardRoulette.SpinStoppedEvent += OnSpinStopped;
        }

        [UsedImplicitly]
        private void OnDisable()
        {
            // Remove event listeners
            _spinButton.OnClick -= OnSpin;
            _stopButton.OnClick -= OnStop;
            _leftArrowButton.OnClick -= OnLeftArrow;
            _rightArrowButton.OnClick -= OnRightArrow;

            _cardRoulette.ItemSelectedEvent -= OnRouletteItemSelectedEvent;
            _cardRoulette.SpinStoppedEvent -= OnSpinStopped;
        }

        private void OnSpin()
        {
            // No spin is started here; the tap goes through the base item's OnClick.
            OnClick();
        }

        private void OnStop()
        {
            // The stop button is disabled before OnClick so that a repeated tap does nothing.
            _stopButton.enabled = false;
            OnClick();
        }
        
        private void OnLeftArrow()
        {
            // Moves one card to the left of the current roulette index.
            _cardRoulette.ScrollTo(_cardRoulette.CurrentIndex - 1);
        }

        private void OnRightArrow()
        {
            _cardRoulette.ScrollTo(_cardRoulette.CurrentIndex + 1);
        }

        private void OnRouletteItemSelectedEvent(CardInfo cardInfo)
        {
            // Opens a details popup for the selected card, with upgrade and evolve turned off. A
            // unit takes precedence over a spell, and a card with neither opens nothing.
            if (cardInfo.GameUnit != null)
                MonoSingleton<ViewManager>.Instance.AddView("GuardianCardDetailsPopup",
                    new GuardianDetailsData
                    {
                        GameUnit = cardInfo.GameUnit,
                        IsCanUpgradeEvolve = false
                    });
            else if (cardInfo.GameSpell != null)
                MonoSingleton<ViewManager>.Instance.AddView("SpellCardDetailsPopup",
                    new SpellDetailsVO
                    {
                        GameSpell = cardInfo.GameSpell,
                        IsCanEvolve = false
                    });
        }

        protected override void Update()
        {
            // Only promo obelisks with an end date are checked. Once the end date has passed, the
            // remaining time is 0 or less and the content signal is dispatched on every frame
            // after that.
            if (CurrentObelisk.IsPromo)
                if (CurrentObelisk.EndDate != null)
                {
                    _time = CurrentObelisk.EndDate.Value.Subtract(App.Instance.CurrentTime);
                    if (_time.TotalSeconds <= 0)
                    {
                        OnUpdateContentSignal.Dispatch();
                    }
                }
        }

        private void OnSpinStopped(ObeliskCardRoulette roulette)
        {
            // Runs as a coroutine because StopAnimation waits half a second.
            StartCoroutine(StopAnimation());
        }

        private IEnumerator StopAnimation()
        {
            // Regular obelisks use the first glow and special ones the second.
            if (!CurrentObelisk.IsSpecial)
            {
                _buttonGlows[0].Play(true);
            }
            else
            {
                _buttonGlows[1].Play(true);
            }
            _spinBackground.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            // Moves the item back by 30 on z after the wait, undoing the shift made in
            // SpinAnimation.
            transform.localPosition += Vector3.forward*30f;

            // Shows the card that was actually drawn in the roulette.
            if (_lastDrawResult != null)
            {
                if (_lastDrawResult.Guardian != null)
                    _cardRoulette.UpdateGuardian(_lastDrawResult.Guardian);

                if (_lastDrawResult.Spell != null)
                    _cardRoulette.UpdateSpell(_lastDrawResult.Spell);
            }

            // Buttons State
            _spinButton.gameObject.SetActive(true);
            _spinButton.enabled = true;

            _stopButton.gameObject.SetActive(false);
            _stopButton.enabled = false;

            // Checks collection again against the current user info, so it can hide the spin
            // button that was shown just above.
            UpdateDeck();
        }

        private void SpinAnimation()
        {
            // The spin background sits at z -8 for the tutorial obelisk and at z 16 otherwise.
            _spinBackground.transform.localPosition = CurrentObelisk.IsTutorialObelisk
                ? new Vector3(6, -3.44f, -8)
                : new Vector3(6, -3.44f, 16);

            _spinBackground.SetActive(true);
            // Moves the item forward by 30 on z; StopAnimation moves it back.
            transform.localPosition -= Vector3.forward * 30f;

            // Buttons State
            _spinButton.gameObject.SetActive(false);
            _spinButton.enabled = false;

            _stopButton.gameObject.SetActive(true);
            _stopButton.enabled = true;

            // Lets the owner react when a spin begins.
            if (OnStartSpinAction != null)
                OnStartSpinAction();
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            // Stops any tweens still running on the buttons before the view is destroyed.
            Go.killAllTweensWithTarget(_spinButton);
            Go.killAllTweensWithTarget(_stopButton);
        }

        #endregion

        #region Private Methods

        private void UpdateDeck()
        {
            var isAllCollected = AllCardCollected();

            // When everything is collected, the spin button is hidden and the collected background
            // is shown in its place.
            _spinButton.gameObject.SetActive(!isAllCollected);
            _collectedBackground.gameObject.SetActive(isAllCollected);

            _cardRoulette.Randomize();
        }

        /// <summary>
        /// Returns false as soon as any unit or spell of the obelisk has no owned match by BaseId.
        /// A null list counts as fully collected, so an obelisk with no units and no spells returns
        /// true. For example, if one of 4 units is not owned, the result is false.
        /// </summary>
        bool AllCardCollected()
        {
            if (CurrentObelisk.Units != null && CurrentObelisk.Units.Any(t => _userInfo.Units.Values.All(u => u.BaseId != t.BaseId)))
                return false;

            if (CurrentObelisk.Spells != null && CurrentObelisk.Spells.Any(t => _userInfo.Spells.Values.All(u => u.BaseId != t.BaseId)))
                return false;

            return true;
        }

        #endregion
    }
}
