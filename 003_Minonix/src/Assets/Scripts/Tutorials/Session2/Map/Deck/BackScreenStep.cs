/*
 * Points the player at a back button and waits for a click. On click it navigates back when _exit
 * is set and detaches itself so it reacts only once. It then hides the tutorial background,
 * passing _hideBg, and raises completion only when that hide finishes.
 */
using System;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Tutorials.Session2.Map.Deck
{
  public class BackScreenStep : BaseTutorialStep
  {
    [SerializeField] private tk2dUIItem _backButton;
    [SerializeField] private bool _exit;
    [SerializeField] private bool _hideBg;
    [Inject] public INavigationService NavigationService { get; set; }
    
    public override void Run(Action action = null)
    {
      TutorialBackground.AddArrow(_backButton.transform.position, Vector3.zero, Vector2.zero);
      TutorialBackground.AddObjToTop(new[] { _backButton.transform }, true);
      TutorialBackground.Show(0.4f);
      _backButton.OnClick += OnBackClickHandler;
    }

    private void OnBackClickHandler()
    {
      if (_exit)
      {
        NavigationService.GoBack();
      }
      _backButton.OnClick -= OnBackClickHandler;
      TutorialBackground.Hide(0.4f, _hideBg, OnHideCompleteAction);
    }

    private void OnHideCompleteAction()
    {
      RaiseCompletedEvent();
    }
  }
}
