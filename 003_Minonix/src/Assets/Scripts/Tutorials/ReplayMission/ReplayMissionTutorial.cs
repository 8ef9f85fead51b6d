/*
 * Map-side entry to the replay-mission tutorial. Run starts it only when the replay tutorial is
 * incomplete and the user may start it, and it first records the replay group on the tutorial
 * service. While running, OnStart locks map camera movement and disables the listed UI items.
 * OnComplete restores both after the base completion logic.
 */
using System;
using Minonix.Client.Core;
using UnityEngine;

namespace Assets.Scripts.Tutorials.ReplayMission
{
  public class ReplayMissionTutorial : BaseTutorial
  {
    [Inject]
    public IApp App { get; set; }

    [SerializeField] private Minonix.Client.Map.OrthoCameraController _mapCameraController;
    [SerializeField] private tk2dUIItem[] _disableUiItems;
    [SerializeField] private TutorialService _tutorialService;

    public override void Run(Action action = null)
    {
      if (!App.UserInfo.IsTutorialComplete(TutorialGroup.ReplayMission) &&
          App.UserInfo.IsCanStartReplayTutorial)
      {
        _tutorialService.CurrentSpecificTutorialGroup = TutorialGroup.ReplayMission;
        base.Run(action);
      }
    }

    protected override void OnStart(Action action = null)
    {
      if (_mapCameraController != null)
      {
        _mapCameraController.IsLockedMove = true;
      }
      foreach (var item in _disableUiItems)
      {
        item.enabled = false;
      }
    }

    protected override void OnComplete()
    {
      base.OnComplete();

      if (_mapCameraController != null)
      {
        _mapCameraController.IsLockedMove = false;
      }
      foreach (var item in _disableUiItems)
      {
        item.enabled = true;
      }
    }
  }
}
