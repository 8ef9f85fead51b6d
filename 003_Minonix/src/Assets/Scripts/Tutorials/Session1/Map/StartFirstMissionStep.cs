/*
 * First-mission variant of the start-mission step. Run turns on WithDialog and advances the
 * dialogue before the base run. StartShow highlights the popup's drop content and follows frames
 * with the base handler.
 */
using System;
using Assets.Scripts.Tutorials.New;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Views.New;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session1.Map
{
  public class StartFirstMissionStep : StartMissionStep
  {
    public override void Run(Action action = null)
    {
      WithDialog = true;
      DialoguePlayer.PlayNextFrame();
      base.Run(action);
    }

    protected override void StartShow()
    {
      TutorialBackground.AddObjToTop(new[] { StartMissionPopup.MayDropContent });
      TutorialBackground.Show(0.3f);
      DialoguePlayer.NextFrameButtonEnabled = true;
      DialoguePlayer.OnFrameChanged += DialoguePlayerOnFrameChanged;
    }
  }
}
