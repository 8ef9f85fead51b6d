/*
 * Teaches dragging a spell card from the collection into the deck and then pressing the back
 * button. Run puts both views into tutorial mode and hooks their drag and drop events through
 * SetActivity(false). It also marks the first collection card and the first deck slot with glows
 * and a pointer. A successful drop clears those marks and moves the overlay and an arrow to the
 * back button, while a drop outside any area rebuilds the marks on the first card. The back click
 * unhooks everything, restores scrolling and finishes the dialogue, and the step completes only
 * when that dialogue ends.
 */
using System;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Animation;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.DeckBuilder;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Map;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Utils;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session2.Map.Deck
{
	public class DragSpellStep : BaseTutorialStep
	{
		[SerializeField] private DeckBuilderScreenView _deckBuilderScreenView;
		[SerializeField] private SpellsPoolList _spellsCollectionView;
		[SerializeField] private DeckView _spellsDeckView;
		[SerializeField] private tk2dUIItem _backButton;
		
		private BaseScrollViewItem _card;

		public override void Run(Action action = null)
		{
			_deckBuilderScreenView.IsTutorial = true;
			_spellsCollectionView.IsTutorial = true;
			SetActivity(false);
			
			// Only index 0 is used: the first deck slot is the target and the first collection
			// card is the card to drag.
			var deckTutorialSlot = _spellsDeckView.Items[0];
			var card = _spellsCollectionView.Items[0];
			
			card.Glow = TutorialBackground.AddGlowTo(TutorialContentType.BigGlow, _spellsCollectionView.Items[0].transform);
			card.PointerAnimation = TutorialBackground.AddPointer(_spellsCollectionView.Items[0].transform, 30f, new Vector3(1.2f, 1.2f, 1.2f), 2.0f);
			TutorialBackground.AddGlowTo(TutorialContentType.SmallGlow, deckTutorialSlot.Settings.TutorialTransform);

			TutorialBackground.AddObjToTopWB(new[] {_spellsCollectionView.Items[0].transform});
			TutorialBackground.AddObjToTop(new[] {deckTutorialSlot.Settings.TutorialTransform}, false);

			TutorialBackground.Show(0.4f);
			TutorialBackground.PlayGlow();
			card.Glow.Play();
			card.PointerAnimation.Play();
		}

		private void OnAddSpellHandler (SpellCardView dragItem)
		{
			// After the drop, the first collection card's z is reset to 0 while its x and y are
			// kept.
			_spellsCollectionView.Items[0].transform.position = new Vector3(_spellsCollectionView.Items[0].transform.position.x, _spellsCollectionView.Items[0].transform.position.y, 0);
			
			Destroy(dragItem.Glow);
			Destroy(dragItem.PointerAnimation);
			TutorialBackground.DestroyPointer();
			TutorialBackground.DestroyGlow();
			// The dialogue advances one frame, and then the overlay is hidden and shown again
			// around the back button, with the arrow set half the button's collider width away.
			DialoguePlayer.PlayNextFrame();
			TutorialBackground.Hide(0.3f);

			float offsetX = _backButton.GetComponent<Collider>().bounds.size.x / 2f;
			TutorialBackground.AddArrow(_backButton.transform.position, offsetX, ArrowDirection.Left);
			
			TutorialBackground.AddObjToTop(new[] {_backButton.transform}, true);
			TutorialBackground.Show(0.3f);
			_backButton.OnClick += OnFirstBackClick;
		}

		/// <summary>
		/// Called when the card is dropped outside any drop area. It removes the marks from both
		/// the dragged card and the first collection card, then recreates and replays them on the
		/// first card so the hint starts over.
		/// </summary>
		private void OnNullDropArea (SpellCardView dragItem)
		{
			Destroy(dragItem.Glow);
			Destroy(dragItem.PointerAnimation);
			Destroy(_spellsCollectionView.Items[0].Glow);
			Destroy(_spellsCollectionView.Items[0].PointerAnimation);
			
			_spellsCollectionView.Items[0].Glow = TutorialBackground.AddGlowTo(TutorialContentType.BigGlow, _spellsCollectionView.Items[0].transform);
			_spellsCollectionView.Items[0].PointerAnimation = TutorialBackground.AddPointer(_spellsCollectionView.Items[0].transform, 30f, new Vector3(1.2f, 1.2f, 1.2f), 2.0f);
			
			_spellsCollectionView.Items[0].Glow.Play();
			_spellsCollectionView.Items[0].PointerAnimation.Play();
		}
		
		private void OnFirstBackClick()
		{
			_backButton.OnClick -= OnFirstBackClick;
			SetActivity(true);
			_deckBuilderScreenView.IsTutorial = false;
			_spellsCollectionView.IsTutorial = false;
			TutorialBackground.Hide(0.2f, true);
			DialoguePlayer.onEnd += DialoguePlayerOnEnd;
			DialoguePlayer.FinishDialogue();
		}

		/// <summary>
		/// The DeckSpell group is recorded through DataService only after the dialogue has ended,
		/// before the step reports completion.
		/// </summary>
		private void DialoguePlayerOnEnd (DialoguePlayer dialoguePlayer)
		{
			DataService.Instance.CompleteTutorial(TutorialGroup.DeckSpell);
			DialoguePlayer.onEnd -= DialoguePlayerOnEnd;
			RaiseCompletedEvent(false);
		}

		/// <summary>
		/// False subscribes all the step's handlers and turns deck scrolling off, and true
		/// unsubscribes them and turns scrolling back on. Calls must be paired, because each false
		/// call adds one more subscription.
		/// </summary>
		private void SetActivity (bool flag)
		{
			if (flag)
			{
				_spellsCollectionView.OnAddSpell -= OnAddSpellHandler;
				_spellsCollectionView.OnNullDropArea -= OnNullDropArea;
				_spellsCollectionView.OnBeginDrag -= OnBeginDrag;
				_spellsDeckView.OnInsertCard -= SpellsDeckViewOnOnInsertCard;
				_spellsDeckView.OnRemoveCard -= SpellsDeckViewOnOnRemoveCard;
			}
			else
			{
				_spellsCollectionView.OnAddSpell += OnAddSpellHandler;
				_spellsCollectionView.OnNullDropArea += OnNullDropArea;
				_spellsCollectionView.OnBeginDrag += OnBeginDrag;
				_spellsDeckView.OnInsertCard += SpellsDeckViewOnOnInsertCard;
				_spellsDeckView.OnRemoveCard += SpellsDeckViewOnOnRemoveCard;
			}
						
			_spellsDeckView.SetScrollingEnabled(flag);
		}
		
		/// <summary>
		/// Both insert and remove switch deck scrolling off again, so the deck stays fixed while
		/// the step runs.
		/// </summary>
		private void SpellsDeckViewOnOnRemoveCard(DeckView deckView, DeckSlotView deckSlotView)
		{
			_spellsDeckView.SetScrollingEnabled(false);
		}

		private void SpellsDeckViewOnOnInsertCard(DeckView deckView, DeckSlotView deckSlotView)
		{
			_spellsDeckView.SetScrollingEnabled(false);
		}
		
		/// <summary>
		/// Hides the pointer while a drag is in progress, and OnNullDropArea creates a new one if
		/// the drop misses.
		/// </summary>
		private void OnBeginDrag()
		{
			TutorialBackground.DeactivatePointer();	
		}
	}
}
