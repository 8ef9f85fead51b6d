/*
 * Starts the replay-mission battle tutorial only when that tutorial is not yet complete and the
 * current battle settings are campaign settings flagged IsTutorial. For any other battle, Run does
 * nothing.
 */
using System;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using JetBrains.Annotations;
using Motor.Model;
using UnityEngine;
using Logger = Minonix.Core.Logger;

namespace Assets.Scripts.Tutorials.ReplayMission
{
  public class ReplayMissionBattleTutorial : BaseTutorial
  {
    [Inject]
    public IApp App { get; set; }

    public override void Run(Action action = null)
    {
      var _battleSettings = App.BattleSettings as CampaignBattleSettings;
      if (!App.UserInfo.IsTutorialComplete(TutorialGroup.ReplayMission) &&
          _battleSettings != null &&
          _battleSettings.IsTutorial)
      {
        base.Run(action);
      }
    }
  }
}
