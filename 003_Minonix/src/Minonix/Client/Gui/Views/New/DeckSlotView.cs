/*
 * Shows one deck slot inside the deck scroll view, holding at most one guardian card or one spell
 * card. Init builds a card from a model and hands it to InsertCard. InsertCard wires the card's
 * drag events to this slot, parks the card at the matching anchor and shows a companion slot view
 * for that card type. Init with null detaches the handlers and hides that slot view again. While a
 * card is dragged, the border highlight and the slot image mask follow it into and out of the
 * collection drop areas. Lock mode counts as occupied, so nothing can be inserted while it is on.
 */
using JetBrains.Annotations;
using System;
using SmartLocalization.Editor;
using UnityEngine;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.New.DeckBuilder;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Gui.Widgets.tk2d;
using SmartLocalization;
using Minonix.Client.Notifications;

namespace Minonix.Client.Gui.Views.New
{
    public class DeckSlotView : BaseScrollViewItem
    {
        /// <summary>
        /// Inspector-assigned prefabs, anchors and widgets. The anchors become the parents of cards
        /// and companion slot views, and the two border sprites are always recolored together.
        /// </summary>
        [Serializable]
        public class DeckSlotViewSettings
        {
            public DeckGuardianCardView GuardianCardPrefab;
            public DeckSpellCardView SpellCardPrefab;
            public ArtifactCardView ArtifactCardPrefab;
            public GuardiansDeckSlotView GuardiansDeckSlotView;
            public SpellDeckSlotView SpellDeckSlotView;
            public Transform GuardianCardPosition;
            public Transform SpellCardPosition;
            public Transform TutorialTransform;
            public DropArea DropArea;
            public GameObject NewLabel;
            public GameObject LockMode;
            public LocalizedText LockText;
            public tk2dSprite BorderSprite, BorderSpriteR;
            public Color BorderColor, BorderActiveColor;
        }

        [SerializeField]
        [UsedImplicitly]
        private DeckSlotViewSettings _settings;

        [SerializeField]
        [UsedImplicitly]
        private UpgradeEvolveNotificationView _upgradeEvolveNotificationView;

        public UpgradeEvolveNotificationView UpgradeEvolveNotificationView
        {
            get { return _upgradeEvolveNotificationView; }
        }

        public DeckSlotViewSettings Settings
        {
            get { return _settings; }
        }

        /// <summary>
        /// Set only by InsertCard once its checks pass, and cleared by Init with a null guardian;
        /// the card's drag handlers are bound while it is set.
        /// </summary>
        public DeckGuardianCardView GuardianCard { get; private set; }

        public DeckSpellCardView SpellCard { get; private set; }

        private GuardiansDeckSlotView _guardiansDeckSlotView;

        private SpellDeckSlotView _spellDeckSlotView;

        /// <summary>
        /// Counts as occupancy, so IsEmpty turns false while this is set.
        /// </summary>
        private bool _isLocked;


        public bool IsLocked
        {
            get { return _isLocked; }
        }

        /// <summary>
        /// Empty only when the slot holds no card and is unlocked. For example, a locked slot with
        /// no cards reports false, and InsertCard refuses it.
        /// </summary>
        public bool IsEmpty
        {
            get { return GuardianCard == null && SpellCard == null && !_isLocked; }
        }

        /// <summary>
        /// Creates a fresh guardian card from the prefab for the given model and inserts it; a null
        /// model instead clears the guardian side of the slot.
        /// </summary>
        public void Init(GameUnit guardian)
        {
            if (guardian == null)
            {
                // Must run before GuardianCard is nulled, since RemoveListeners finds the card
                // through that property.
                RemoveListeners();

                GuardianCard = null;

                _upgradeEvolveNotificationView.Hide();

                if (_guardiansDeckSlotView != null)
                {
                    _guardiansDeckSlotView.gameObject.SetActive(false);
                }

                return;
            }

            var guardianCard = Instantiate(_settings.GuardianCardPrefab);
            guardianCard.Init(guardian);

            // After a successful insert the guardian slot view already exists, so the block below
            // takes the reactivation branch.
            InsertCard(guardianCard);

            // Created once and then reused; later calls only reactivate it, show its content and
            // clear the mask.
            if (_guardiansDeckSlotView == null)
            {
                _guardiansDeckSlotView = Instantiate(_settings.GuardiansDeckSlotView);
            }
            else
            {
                _guardiansDeckSlotView.gameObject.SetActive(true);
                _guardiansDeckSlotView.SetActiveContentTo(true);
                ShowMaskOnSlotImage(false);
            }

            _guardiansDeckSlotView.Init(guardian);
            CardPositioning(_guardiansDeckSlotView.transform, _settings.GuardianCardPosition);
        }

        /// <summary>
        /// Spell counterpart of Init(GameUnit), with the same clearing path for a null model.
        /// </summary>
        public void Init(GameSpell spell)
        {
            if (spell == null)
            {
                RemoveListeners();

                SpellCard = null;

                _upgradeEvolveNotificationView.Hide();

                if (_spellDeckSlotView != null)
                {
                    _spellDeckSlotView.gameObject.SetActive(false);
                }

                return;
            }

            var spellCard = Instantiate(_settings.SpellCardPrefab);
            spellCard.Init(spell);
            // Card Init marks a spell already in the deck as used; the copy shown in the slot is
            // forced back to the unused look.
            spellCard.SpellCardView.SetUsed(false, false);

            InsertCard(spellCard);

            if (_spellDeckSlotView == null)
            {
                _spellDeckSlotView = Instantiate(_settings.SpellDeckSlotView);
            }
            else
            {
                _spellDeckSlotView.gameObject.SetActive(true);
                _spellDeckSlotView.SetActiveContentTo(true);
                ShowMaskOnSlotImage(false);
            }

            _spellDeckSlotView.Init(spell);
            CardPositioning(_spellDeckSlotView.transform, _settings.SpellCardPosition);
        }

        /// <summary>
        /// Resets the border and mask and checks that the slot is free. It then makes the card
        /// draggable, subscribes the drag handlers, and places the card and the guardian slot view
        /// at the guardian anchor.
        /// </summary>
        public void InsertCard(DeckGuardianCardView guardianCard)
        {
            HighlightBorder(false);
            ShowMaskOnSlotImage(false);

            RemoveListeners();

            // Locked slots also fail here, because IsEmpty counts the lock.
            if (!IsEmpty)
            {
                Debug.LogError("Slot is not empty");
                return;
            }

            if (guardianCard == null)
            {
                Debug.LogError("guardianCard can't be null");
                return;
            }

            GuardianCard = guardianCard;

            // Values read by the card's drag logic: detaching starts from a rightward drag, with a
            // shift of 2 and a direction tolerance of 60 as the card interprets them.
            guardianCard.IsCheckable = false;
            guardianCard.IsDraggable = true;
            guardianCard.DetachDirection = Vector2.right;
            guardianCard.DetachShiftCm = 2;
            guardianCard.AcceptableDetachDirectionDeviation = 60;
            guardianCard.SetScrollView(ScrollView);

            // The slot requires its scroll view to be a DeckView; any other scroll view makes this
            // cast throw.
            var deck = ((DeckView)ScrollView);

            guardianCard.OnEndDrag += OnEndDragHandler;
            guardianCard.BeginDrag += OnBeginDragHandler;
            guardianCard.OnEnterDropArea += OnEnterToDropArea;
            guardianCard.OnExitDropArea += OnExitDropAreaHandler;
            // The only drop target given to the card is the deck's guardian collection area.
            guardianCard.SetDropAreas(new[] { deck.GuardiansCollectionDropArea });

            CardPositioning(GuardianCard.transform, _settings.GuardianCardPosition);
            // Called after reparenting so the tk2d UI item picks up its new place in the
            // hierarchy.
            guardianCard.GetComponent<tk2dUIItem>().UpdateParent();

            if (_guardiansDeckSlotView == null)
            {
                _guardiansDeckSlotView = Instantiate(_settings.GuardiansDeckSlotView);
            }
            else
            {
                _guardiansDeckSlotView.gameObject.SetActive(true);
                _guardiansDeckSlotView.SetActiveContentTo(true);
                ShowMaskOnSlotImage(false);
            }

            _guardiansDeckSlotView.Init(guardianCard.Guardian);
            CardPositioning(_guardiansDeckSlotView.transform, _settings.GuardianCardPosition);

            // A card placed in the slot clears the slot's new label.
            SetNewLabel(false);

            // The notification view is bound to the inserted guardian; clearing through Init(null)
            // hides it again.
            _upgradeEvolveNotificationView.Initialize(guardianCard.Guardian);
        }

        /// <summary>
        /// Spell counterpart of the guardian overload. Its only drop target is the deck's spell
        /// collection area, and the spell slot view is bound to the card's GameSpell.
        /// </summary>
        public void InsertCard(DeckSpellCardView spellCard)
        {
            HighlightBorder(false);
            ShowMaskOnSlotImage(false);

            RemoveListeners();

            if (!IsEmpty)
            {
                Debug.LogError("Slot is not empty");
                return;
            }

            if (spellCard == null)
            {
                Debug.LogError("spellCard can't be null");
                return;
            }

            SpellCard = spellCard;

            spellCard.IsCheckable = false;
            spellCard.IsDraggable = true;
            spellCard.DetachDirection = Vector2.right;
            spellCard.DetachShiftCm = 2;
            spellCard.AcceptableDetachDirectionDeviation = 60;
            spellCard.SetScrollView(ScrollView);

            var deck = ((DeckView)ScrollView);

            spellCard.OnEndDrag += OnEndDragHandler;
            spellCard.BeginDrag += OnBeginDragHandler;
            spellCard.OnEnterDropArea += OnEnterToDropArea;
            spellCard.OnExitDropArea += OnExitDropAreaHandler;
            spellCard.SetDropAreas(new[] { deck.SpellsCollectionDropArea });

            CardPositioning(SpellCard.transform, _settings.SpellCardPosition);
            spellCard.GetComponent<tk2dUIItem>().UpdateParent();

            if (_spellDeckSlotView == null)
            {
                _spellDeckSlotView = Instantiate(_settings.SpellDeckSlotView);
            }
            else
            {
                _spellDeckSlotView.gameObject.SetActive(true);
                _spellDeckSlotView.SetActiveContentTo(true);
                ShowMaskOnSlotImage(false);
            }

            _spellDeckSlotView.Init(spellCard.GameSpell);
            CardPositioning(_spellDeckSlotView.transform, _settings.SpellCardPosition);

            SetNewLabel(false);

            _upgradeEvolveNotificationView.Initialize(spellCard.GameSpell);
        }

        public void SetNewLabel(bool flag)
        {
            _settings.NewLabel.SetActive(flag);
        }

        /// <summary>
        /// Locking shows the lock overlay, hides the new label and fills the lock text with the
        /// level. Unlocking only hides the overlay and leaves the new label off until SetNewLabel
        /// is called.
        /// </summary>
        public void SetLockMode(bool flag, int level = 0)
        {
            _isLocked = flag;
            _settings.LockMode.SetActive(flag);
            if (flag)
            {
                _settings.NewLabel.SetActive(false);
                _settings.LockText.UpdateValue(LocalizedTextKey.LockDeckSlot,level);
            }
        }

        /// <summary>
        /// Shows or hides the content of whichever companion slot views exist; showing also removes
        /// the image mask on both.
        /// </summary>
        public void SetContentVisibility(bool flag)
        {
            if (_guardiansDeckSlotView != null)
            {
                _guardiansDeckSlotView.SetActiveContentTo(flag);
                if (flag) ShowMaskOnSlotImage(false);
            }

            if (_spellDeckSlotView != null)
            {
                _spellDeckSlotView.SetActiveContentTo(flag);
                if (flag) ShowMaskOnSlotImage(false);
            }
        }

        /// <summary>
        /// True paints both border sprites with the active color, false with the normal color.
        /// </summary>
        public void HighlightBorder(bool flag)
        {
            _settings.BorderSprite.color = flag ? _settings.BorderActiveColor : _settings.BorderColor;
            _settings.BorderSpriteR.color = flag ? _settings.BorderActiveColor : _settings.BorderColor;
        }

        /// <summary>
        /// Applied to every slot view that exists, whichever card type the slot currently holds;
        /// anim is passed through unchanged.
        /// </summary>
        public void ShowMaskOnSlotImage(bool flag, bool anim = false)
        {
            if (_guardiansDeckSlotView != null)
            {
                _guardiansDeckSlotView.MaskImage(flag, anim);
            }

            if (_spellDeckSlotView != null)
            {
                _spellDeckSlotView.MaskImage(flag, anim);
            }
        }

        /// <summary>
        /// Restores full size after the shrink applied in OnBeginDragHandler; the border and mask
        /// are left as the drop area events set them.
        /// </summary>
        private void OnEndDragHandler(BaseScrollViewItem baseScrollViewItem, DropArea dropArea)
        {
            baseScrollViewItem.Transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Leaving either collection drop area turns the border highlight back on, as at the start
        /// of the drag.
        /// </summary>
        private void OnExitDropAreaHandler(BaseScrollViewItem baseScrollViewItem, DropArea dropArea)
        {
            var deck = ((DeckView)ScrollView);

            if (dropArea == deck.GuardiansCollectionDropArea || dropArea == deck.SpellsCollectionDropArea)
            {
                HighlightBorder(true);
            }
        }

        /// <summary>
        /// A drag out starts at 80 percent scale, with the border lit and the slot image masked
        /// using animation.
        /// </summary>
        private void OnBeginDragHandler(BaseScrollViewItem baseScrollViewItem)
        {
            baseScrollViewItem.Transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

            HighlightBorder(true);
            ShowMaskOnSlotImage(true, true);
        }

        /// <summary>
        /// Entering a collection drop area turns the border highlight off; other drop areas leave
        /// it unchanged.
        /// </summary>
        private void OnEnterToDropArea(BaseScrollViewItem baseScrollViewItem, DropArea dropArea)
        {
            var deck = ((DeckView)ScrollView);

            if (dropArea == deck.GuardiansCollectionDropArea || dropArea == deck.SpellsCollectionDropArea)
            {
                HighlightBorder(false);
            }
        }

        /// <summary>
        /// Setting the parent keeps the world position, so the local position is zeroed to snap the
        /// card onto the anchor.
        /// </summary>
        private void CardPositioning(Transform cardTransform, Transform posTransform)
        {
            cardTransform.parent = posTransform;
            cardTransform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Detaches the four drag handlers from whichever of the two cards is set, skipping any
        /// card that is null.
        /// </summary>
        private void RemoveListeners()
        {
            if (GuardianCard != null)
            {
                GuardianCard.OnEnterDropArea -= OnEnterToDropArea;
                GuardianCard.BeginDrag -= OnBeginDragHandler;
                GuardianCard.OnExitDropArea -= OnExitDropAreaHandler;
                GuardianCard.OnEndDrag -= OnEndDragHandler;
            }

            if (SpellCard != null)
            {
                SpellCard.OnEnterDropArea -= OnEnterToDropArea;
                SpellCard.BeginDrag -= OnBeginDragHandler;
                SpellCard.OnExitDropArea -= OnExitDropAreaHandler;
                SpellCard.OnEndDrag -= OnEndDragHandler;
            }
        }
    }
}
