/*
 * Highlights one quest marker on the map and finishes once the player selects it. Run plays a
 * dialogue and maps the marker's position from the map camera into the tk2d camera's world. It
 * moves the marker there on layer 5, lifts it above the tutorial background with an arrow, and
 * listens for selection. On selection, the marker is disabled and put back at its saved position
 * on layer 0. Completion is raised only after the background hide finishes.
 */
using System;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Widgets;
using Minonix.Client.Map;
using Minonix.Client.Scripts.Core.Services;
using Minonix.Client.Utils;
using UnityEngine;

namespace Assets.Scripts.Tutorials.New
{
    public class SelectMissionStep : BaseTutorialStep
    {
        [SerializeField] protected MapNavigation _mapNavigation;
        [SerializeField] protected Camera _camera;
        [SerializeField] private Camera _tk2dCamera;
        [SerializeField] private string _dialogName;
        [SerializeField] protected DialoguePlayer.WindowNpcPosition _windowPosition;
        [SerializeField] protected float _windowShift;
        /// <summary>
        /// Index passed to MapNavigation.GetMarker to choose which quest marker is highlighted.
        /// </summary>
        [SerializeField] protected int _markerIndex;

        private QuestMarker _questMarker;
        /// <summary>
        /// Marker position before it is moved, restored when the marker is selected.
        /// </summary>
        private Vector3 _questPosition;


        public SelectMissionStep()
        {

        }


        public override void Run(Action action = null)
        {
            var dialog = Resources.Load<Dialogue>("Dialogues/" + _dialogName);

            DialoguePlayer.SetWindowModePosition(_windowPosition, _windowShift);
            DialoguePlayer.Play(dialog);
            DialoguePlayer.NextFrameButtonEnabled = false;
            DialoguePlayer.BackgroundEnabled = false;

            _questMarker = _mapNavigation.GetMarker(_markerIndex);
            _questPosition = _questMarker.transform.position;

            // The point goes world to screen through the map camera, then screen to world through
            // the tk2d camera, so the moved marker keeps the same screen spot in the other
            // camera's view.
            Vector3 wordPoint = _camera.WorldToScreenPoint(_questPosition);
            Vector3 newMarkerPosition = _tk2dCamera.ScreenToWorldPoint(wordPoint);

            TutorialBackground.AddArrow(newMarkerPosition);
            ViewUtil.SetLayerRecursively(_questMarker.gameObject, 5);
            _questMarker.transform.position = newMarkerPosition;
            TutorialBackground.AddObjToTop(new []{_questMarker.transform});
            TutorialBackground.Show(0.4f);
            _questMarker.OnSelect += QuestMarkerSelectedHandler;
        }

        private void QuestMarkerSelectedHandler(QuestMarker questMarker)
        {
            _questMarker.OnSelect -= QuestMarkerSelectedHandler;
            // Disabled here so the marker cannot be selected again once the handler is gone.
            _questMarker.SetEnabled(false);
            DialoguePlayer.HideNpc(true);
            TutorialBackground.Hide(0.3f, false, OnHide);
            _questMarker.transform.position = _questPosition;
            // The layer is reset to 0, not to whatever layer the marker had before Run.
            ViewUtil.SetLayerRecursively(_questMarker.gameObject, 0);
        }

        private void OnHide()
        {
            RaiseCompletedEvent();
        }
    }
}
