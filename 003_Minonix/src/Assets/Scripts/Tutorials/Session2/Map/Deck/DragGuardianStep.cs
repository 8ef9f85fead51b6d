/*
 * Guides the player to drag the guardian at pool position 3 into deck slot 3. Run puts the deck
 * builder and pool into tutorial mode and hooks the drag and deck events through
 * SetActivity(false). It then decorates the card with a glow and pointer, draws an arrow to the
 * slot and adds a glow on the slot. A failed drop rebuilds the card's decorations. A successful
 * add clears them and raises completion, and once the background has hidden, it restores dragging
 * and the normal screen state.
 */
using System;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.New.DeckBuilder;
using Minonix.Client.Gui.Views.Screens;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session2.Map.Deck
{
  public class DragGuardianStep : BaseTutorialStep
  {
    [SerializeField] private DeckBuilderScreenView _deckBuilderScreenView;
    [SerializeField] private GuardiansPoolList _guardiansPoolList;
    [SerializeField] private DeckView _guardianDeckView;

    public override void Run(Action action = null)
    {
      _deckBuilderScreenView.IsTutorial = true;
      _guardiansPoolList.IsTutorial = true;
      // Index 3 is used for both the pool item and the deck slot throughout, so both lists need at
      // least four items.
      var targetSlot = _guardianDeckView.Items[3];
      SetActivity(false);

      _guardiansPoolList.Items[3].GuardianCardView.Glow = TutorialBackground.AddGlowTo(TutorialContentType.BigGlow, _guardiansPoolList.Items[3].GuardianCardView.Transform);
      _guardiansPoolList.Items[3].GuardianCardView.PointerAnimation = TutorialBackground.AddPointer(_guardiansPoolList.Items[3].GuardianCardView.Transform, 8f, new Vector3(1.3f, 1.3f, 1.3f));
      TutorialBackground.AddArrow(_guardiansPoolList.Items[3].GuardianCardView.Transform.position, targetSlot.Settings.TutorialTransform.position, Vector2.zero);
      TutorialBackground.AddGlowTo(TutorialContentType.SmallGlow, targetSlot.Settings.TutorialTransform);
      TutorialBackground.AddObjToTop(new[] { _guardiansPoolList.Items[3].transform, targetSlot.Settings.TutorialTransform });
      TutorialBackground.Show(0.4f);

      TutorialBackground.PlayGlow(1);
      _guardiansPoolList.Items[3].GuardianCardView.Glow.Play();
      _guardiansPoolList.Items[3].GuardianCardView.PointerAnimation.Play();
    }

    private void OnNullDropArea(DeckGuardianCardView dragItem)
    {
      // Old decorations on both the dragged item and pool item 3 are destroyed before new ones are
      // attached to pool item 3 and played.
      Destroy(dragItem.GuardianCardView.Glow);
      Destroy(dragItem.GuardianCardView.PointerAnimation);
      Destroy(_guardiansPoolList.Items[3].GuardianCardView.Glow);
      Destroy(_guardiansPoolList.Items[3].GuardianCardView.PointerAnimation);
      _guardiansPoolList.Items[3].GuardianCardView.Glow = TutorialBackground.AddGlowTo(TutorialContentType.BigGlow, _guardiansPoolList.Items[3].GuardianCardView.Transform);
      _guardiansPoolList.Items[3].GuardianCardView.PointerAnimation = TutorialBackground.AddPointer(_guardiansPoolList.Items[3].GuardianCardView.Transform, 8f, new Vector3(1.3f, 1.3f, 1.3f));
      _guardiansPoolList.Items[3].GuardianCardView.Glow.Play();
      _guardiansPoolList.Items[3].GuardianCardView.PointerAnimation.Play();
    }

    private void OnAddGuardianHandler()
    {
      TutorialBackground.DestroyPointer();
      TutorialBackground.DestroyGlow();
      // Dragging stays off until the hide finishes. Completion is raised at once, before
      // OnCompleteStep runs.
      _guardiansPoolList.Items[3].IsDraggable = false;
      TutorialBackground.Hide(0.2f, false, OnCompleteStep);
      RaiseCompletedEvent();
    }

    private void SetActivity(bool flag)
    {
      // Passing true unhooks every handler, leaves tutorial mode and allows deck scrolling.
      // Passing false hooks them, enters tutorial mode and blocks scrolling.
      if (flag)
      {
        _guardiansPoolList.OnAddGuardian -= OnAddGuardianHandler;
        _guardiansPoolList.OnNullDropArea -= OnNullDropArea;
        _guardiansPoolList.OnBeginDrag -= OnBeginDrag;
        _guardianDeckView.OnInsertCard -= GuardianDeckViewOnOnInsertCard;
        _guardianDeckView.OnRemoveCard -= GuardianDeckViewOnOnRemoveCard;
      }
      else
      {
        _guardiansPoolList.OnAddGuardian += OnAddGuardianHandler;
        _guardiansPoolList.OnNullDropArea += OnNullDropArea;
        _guardiansPoolList.OnBeginDrag += OnBeginDrag;
        _guardianDeckView.OnInsertCard += GuardianDeckViewOnOnInsertCard;
        _guardianDeckView.OnRemoveCard += GuardianDeckViewOnOnRemoveCard;
      }
      _deckBuilderScreenView.IsTutorial = !flag;
      _guardiansPoolList.IsTutorial = !flag;
      _guardianDeckView.SetScrollingEnabled(flag);
    }

    /// <summary>
    /// Inserting or removing a card blocks deck scrolling again, keeping the deck still while the
    /// step is active.
    /// </summary>
    private void GuardianDeckViewOnOnRemoveCard(DeckView deckView, DeckSlotView deckSlotView)
    {
      _guardianDeckView.SetScrollingEnabled(false);
    }

    private void GuardianDeckViewOnOnInsertCard(DeckView deckView, DeckSlotView deckSlotView)
    {
      _guardianDeckView.SetScrollingEnabled(false);
    }

    private void OnBeginDrag()
    {
      TutorialBackground.DeactivatePointer();
    }

    private void OnCompleteStep()
    {
      _guardiansPoolList.Items[3].IsDraggable = true;
      SetActivity(true);
    }
  }
}
