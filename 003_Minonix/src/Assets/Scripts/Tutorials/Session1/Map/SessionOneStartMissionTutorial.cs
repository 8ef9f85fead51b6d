/*
 * Locks map camera movement for the session-one start-mission tutorial and unlocks it after the
 * base completion. Both steps are skipped when no camera controller is assigned.
 */
using System;
using Minonix.Client.Map;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session1.Map
{
  internal class SessionOneStartMissionTutorial : BaseTutorial
  {
    [SerializeField] private OrthoCameraController _mapCameraController;
    [SerializeField] private tk2dUIItem _skipButton;

    protected override void OnStart(Action action = null)
    {
      if (_mapCameraController != null)
      {
        _mapCameraController.IsLockedMove = true;
      }
    }

    protected override void OnComplete()
    {
      base.OnComplete();

      if (_mapCameraController != null)
      {
        _mapCameraController.IsLockedMove = false;
      }
    }
  }
}
