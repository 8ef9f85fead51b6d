/*
 * Gates the PvP tutorial behind user progress and freezes the map while it runs. Run starts the
 * base tutorial only when three things hold: the Obelisk tutorial is done, the PvP tutorial is
 * not, and PvP is allowed. Before starting, it records the PvP group on the tutorial service.
 * OnStart locks camera movement and disables the listed UI items, and OnComplete undoes both after
 * the base completion.
 */
using System;
using Minonix.Client.Core;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Tutorials.PvpTutorial
{
  public class PvpTutorial : BaseTutorial
  {
    [UsedImplicitly, Inject] public IApp App { get; set; } 

    [SerializeField] private Minonix.Client.Map.OrthoCameraController _mapCameraController;
    [SerializeField] private tk2dUIItem[] _disableUiItems;
    [SerializeField] private TutorialService _tutorialService;

    public override void Run(Action action = null)
    {
      if (App.UserInfo.IsTutorialComplete(TutorialGroup.Obelisk) &&
          !App.UserInfo.IsTutorialComplete(TutorialGroup.PvpTutorial) &&
          App.UserInfo.IsCanStartPvp)
      {
        _tutorialService.CurrentSpecificTutorialGroup = TutorialGroup.PvpTutorial;
        base.Run(action);
      }
    }

    protected override void OnStart(Action action = null)
    {
      if (_mapCameraController != null)
      {
        _mapCameraController.IsLockedMove = true;
      }
      foreach(var item in _disableUiItems)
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
