/*
 * Deck tutorial that locks map camera movement and disables the listed UI items while running.
 * OnComplete lets the base finish first, then restores camera movement and re-enables every listed
 * item.
 */
using System;
using Minonix.Client.Map;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session2.Map.Deck
{
  internal class DeckTutorial : BaseTutorial
  {
    [SerializeField] private OrthoCameraController _mapCameraController;
    [SerializeField] private tk2dUIItem[] _disableUiItems;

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
