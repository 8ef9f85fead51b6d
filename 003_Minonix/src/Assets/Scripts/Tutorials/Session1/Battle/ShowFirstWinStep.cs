/*
 * First-win step that also follows the guardian card details popup. When the popup finishes
 * appearing, the NPC shows and the tutorial background's collider is switched off. When it hides,
 * the dialogue window moves to the middle and then plays the next frame. Completion marks the
 * first-mission tutorial done unless it already is.
 */
using JetBrains.Annotations;
using Assets.Scripts.Tutorials.New;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;

namespace Assets.Scripts.Tutorials.Session1.Battle
{
  internal class ShowFirstWinStep: ShowWinStep
  {
    private GuardianCardDetailsPopup _guardianCardDetailsPopup;

    protected override void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
    {
      // The base handler runs first for every view, and only the details popup gets the extra
      // hooks.
      base.AddViewHandler(viewName, vo, layer);
      if (viewName == "GuardianCardDetailsPopup")
      {
        _guardianCardDetailsPopup = (GuardianCardDetailsPopup)ViewManager.GetView("GuardianCardDetailsPopup");
        _guardianCardDetailsPopup.OnAppearViewComplete += OnAppearViewComplete;
        _guardianCardDetailsPopup.OnHideViewComplete += OnHideViewComplete;
      }
    }

    protected override void CompleteTutorial()
    {
      if (!App.UserInfo.IsTutorialComplete(TutorialGroup.StartFirstMission))
      {
        TutorialProxy.UpdateTutorial(TutorialGroup.StartFirstMission);
      }
    }

    private void OnAppearViewComplete()
    {
      DialoguePlayer.ShowNpc();
      _guardianCardDetailsPopup.OnAppearViewComplete -= OnAppearViewComplete;
      TutorialBackground.Collider.enabled = false;
    }

    private void OnHideViewComplete(AbstractView view)
    {
      _guardianCardDetailsPopup.OnHideViewComplete -= OnHideViewComplete;
      DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Middle, 0, true, OnMoveDialog);
    }

    private void OnMoveDialog()
    {
      DialoguePlayer.PlayNextFrame();
    }
  }
}
