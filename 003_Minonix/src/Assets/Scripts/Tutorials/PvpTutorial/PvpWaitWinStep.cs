/*
 * Waits for the battle-win popup and walks the player through its PvP reward in tutorial mode. Run
 * advances the dialogue and listens for added views. Once the win popup exists and is initialised,
 * RunStep flags it as a tutorial and follows the dialogue frames. Frame 5 highlights the PvP
 * chest, and frame 6 hides the highlight and reveals the second reward wave, after which the
 * continue button is highlighted. Closing the popup records PvP tutorial progress and raises
 * completion. Each event subscription is removed after its one use.
 */
using System;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using UnityEngine;
using Logger = Minonix.Core.Logger;

namespace Assets.Scripts.Tutorials.PvpTutorial
{
  public class PvpWaitWinStep : BaseTutorialStep
  {
    private WinBattlePopup _winBattlePopup;
    [UsedImplicitly, Inject] public IApp App { get; set; }
    [UsedImplicitly, Inject] public IViewManager ViewManager { get; set; }
    [UsedImplicitly, Inject]
    public ITutorialProxy TutorialProxy { get; set; }

    public override void Run(Action action = null)
    {
      DialoguePlayer.PlayNextFrame();

      DialoguePlayer.SetWindowModePosition(DialoguePlayer.WindowNpcPosition.Top, -2f);

      ViewManager.OnAddView += AddViewHandler;
    }

    private void AddViewHandler(string viewName, IValueObject vo, ViewLayer layer)
    {
      if (viewName == "WinBattlePopup")
      {
        ViewManager.OnAddView -= AddViewHandler;
        _winBattlePopup = (WinBattlePopup)ViewManager.GetView("WinBattlePopup");
        // The popup may already be initialised when it is added, and then RunStep is called
        // directly instead of waiting for OnPopupInit.
        if (!_winBattlePopup.IsPopupInit)
        {
          _winBattlePopup.OnPopupInit += RunStep;
        }
        else
        {
          RunStep();
        }
      }
    }

    private void RunStep()
    {
      // This removal is harmless when RunStep was called directly, since removing a handler that
      // was never added does nothing.
      _winBattlePopup.OnPopupInit -= RunStep;
      _winBattlePopup.IsTutorial = true;
      _winBattlePopup.PvpWinContent.IsTutorial = true;
      DialoguePlayer.ShowNpc(true);
      DialoguePlayer.NextFrameButtonEnabled = true;

      //listen dialogue frames
      DialoguePlayer.OnFrameChanged += OnFrameChanged;
    }

    private void OnFrameChanged(int i)
    {
      if (i == 5)
      {
        // Without a chest view there is nothing to highlight, so the dialogue moves straight on
        // past this frame.
        if (_winBattlePopup.PvpWinContent.PvpChestView == null)
        {
          LogService.Log(this, Logger.LogType.Tutorial, "Pvp chest is null");
          DialoguePlayer.PlayNextFrame();
        }
        else
        {
          TutorialBackground.AddArrow(_winBattlePopup.PvpWinContent.PvpChestView.transform.position, Vector3.zero, Vector3.zero);
          TutorialBackground.AddObjToTop(new[] { _winBattlePopup.PvpWinContent.PvpChestView.transform });
          TutorialBackground.Show(0.3f);
        }
      }
      else if (i == 6)
      {
        DialoguePlayer.NextFrameButtonEnabled = false;
        DialoguePlayer.OnFrameChanged -= OnFrameChanged;
        TutorialBackground.Hide(0.2f, false, OnHideCompleteAction);
      }
    }

    private void OnHideCompleteAction()
    {
      //switch on rewards
      _winBattlePopup.PvpWinContent.OnShowBtnAction += OnShowBtnAction;
      // Both handlers are attached before ShowSecondWave, so a button or close event raised while
      // it runs is still caught.
      _winBattlePopup.OnCloseView += WinBattlePopupOnOnCloseView;
      _winBattlePopup.PvpWinContent.ShowSecondWave();
    }

    private void OnShowBtnAction()
    {
      _winBattlePopup.PvpWinContent.OnShowBtnAction -= OnShowBtnAction;
      TutorialBackground.AddArrow(_winBattlePopup.PvpWinContent.ContinueButton.transform.position, Vector3.zero, Vector2.zero);
      TutorialBackground.AddObjToTop(new[] { _winBattlePopup.PvpWinContent.ContinueButton.transform });
      TutorialBackground.Show(0.3f);
    }

    private void WinBattlePopupOnOnCloseView(AbstractView abstractView)
    {
      _winBattlePopup.OnCloseView -= WinBattlePopupOnOnCloseView;
      _winBattlePopup.IsTutorial = false;

      if (!App.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial))
      {
        TutorialProxy.UpdateTutorial(TutorialGroup.PvpTutorial);
      }
      RaiseCompletedEvent();

      TutorialBackground.Hide(0.2f, true);
    }
  }
}
