/*
 * Replay-mission variant of the win step. Run plays the dialogue asset at _dialoguePath with the
 * next-frame button and dialogue background turned off, then listens for added views through the
 * base handler. The NPC is shown before the base battle-result handling. Completion marks the
 * replay-mission tutorial done unless it already is.
 */
using System;
using Assets.Scripts.Tutorials.New;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New;
using JetBrains.Annotations;
using Motor;
using Motor.Model;
using UnityEngine;

namespace Assets.Scripts.Tutorials.ReplayMission
{
  public class ShowWinReplayedMission : ShowWinStep
  {
    private string _dialoguePath = "Dialogues/09_02";

    public override void Run(Action action = null)
    {
      var dialogue = Resources.Load<Dialogue>(_dialoguePath);

      DialoguePlayer.SetWindowModePosition(WindowPosition, WindowShift);
      DialoguePlayer.Play(dialogue);
      DialoguePlayer.NextFrameButtonEnabled = false;
      DialoguePlayer.BackgroundEnabled = false;
      ViewManager.OnAddView += AddViewHandler;
    }

    protected override void OnCompleteShowBattleResult()
    {
      DialoguePlayer.ShowNpc();
      base.OnCompleteShowBattleResult();
    }

    protected override void CompleteTutorial()
    {
      if (!App.UserInfo.IsTutorialComplete(TutorialGroup.ReplayMission))
      {
        TutorialProxy.UpdateTutorial(TutorialGroup.ReplayMission);
      }
    }
  }
}
