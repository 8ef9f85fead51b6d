/*
 * Lays out quest mission markers and an optional special-quest marker over a map background, then
 * places the camera. Init stores the quest data and background bounds, hides pooled markers beyond
 * the mission count, reuses or instantiates one marker per mission, and shows the special marker
 * only while its quest is enabled at the current time. The camera then either jumps to the last
 * open mission or the special quest, or, for a newly opened mission, tweens from the previous
 * mission to the new one and unlocks it, waiting for the loading screen to finish first if it is
 * still visible. The marker list persists across Init calls as a pool.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui;
using Minonix.Client.Gui.Views.Screens.Models;
using Minonix.Client.Map;
using Minonix.Client.Scene;
using Motor.Model;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets
{
    public class Markers
    {
        private readonly OrthoCameraController _camera;
        private readonly QuestMarker _questMarkerPrefab;
        private readonly SpecialQuestMarker _specialQuestMarkerPrefab;
        private readonly GameObject _parent;
        /// <summary>
        /// Pool of mission markers kept between Init calls: index i holds mission i while in use,
        /// and surplus entries are hidden rather than removed.
        /// </summary>
        private readonly List<QuestMarker> _markersList;

        private QuestData _questData;
        private Vector3 _backBoundsMax;
        private Vector3 _backBoundsMin;
        private float _backBoundsSizeX;
        private SpecialQuestMarker _specialQuestMarker;

        public Markers(OrthoCameraController camera, QuestMarker questMarkerPrefab, SpecialQuestMarker specialQuestMarkerPrefab, GameObject parent)
        {
            _camera = camera;
            _questMarkerPrefab = questMarkerPrefab;
            _specialQuestMarkerPrefab = specialQuestMarkerPrefab;
            _parent = parent;
            _markersList = new List<QuestMarker>();
        }

        /// <summary>
        /// Callers must give a QuestData whose LastOpenMissionIndex is a valid zero-based index
        /// into Missions, or -1 when no mission is open. At least one mission must exist, because
        /// the camera always looks up a marker.
        /// </summary>
        public void Init(QuestData questData, Vector3 backBoundsMax, Vector3 backBoundsMin, float backBoundsSizeX, bool moveOnSpecialQuest = false)
        {
            _questData = questData;
            _backBoundsMax = backBoundsMax;
            _backBoundsMin = backBoundsMin;
            _backBoundsSizeX = backBoundsSizeX;

            HideNotUsedMarkers();
            InitializeMarkers();
            InitializeSpectialQuestMarker(questData.SpecialQuest);

            // During the base tutorial the new-mission animation is never played, and NewMissionId
            // is cleared so a later Init does not play it either.
            if (!App.Instance.UserInfo.BaseTutorialCompleted)
            {
                MoveCameraOnMission(_questData.LastOpenMissionIndex);
                if (_questData.LastOpenMissionIndex != -1)
                {
                    _markersList[_questData.LastOpenMissionIndex].Unlock(true, false);
                }
                MapInfo.NewMissionId = 0;
            }
            else
            {
                // The camera is first placed on the previous mission, so the tween in
                // MoveAndUnlock visibly travels to the newly opened one. An index of 0 clamps to
                // 0, giving no travel.
                if (MapInfo.NewMissionId != 0 && _questData.Missions.Exists(m => m.Id == MapInfo.NewMissionId))
                {
                    MoveCameraOnMission(_questData.LastOpenMissionIndex - 1);
                    if (MonoSingleton<SceneLoader>.Instance.IsVisible)
                    {
                        // Waits for the loading screen to finish so the tween is not hidden behind
                        // it; OnHideLoading detaches itself after one call.
                        MonoSingleton<SceneLoader>.Instance.LoadFinished += OnHideLoading;
                    }
                    else
                    {
                        MoveAndUnlock();
                    }
                }
                else
                {
                    if (moveOnSpecialQuest)
                    {
                        MoveCameraOnSpecialQuest();
                    }
                    else
                    {
                        MoveCameraOnMission(_questData.LastOpenMissionIndex);
                    }

                    // Unlock is called with false as its second argument here, while the tween
                    // completion in OnCompleteMoveHandler passes true.
                    if (_questData.LastOpenMissionIndex != -1)
                    {
                        _markersList[_questData.LastOpenMissionIndex].Unlock(true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the zero-based mission index, not the one-based PositionIndex stored on the
        /// marker.
        /// </summary>
        public QuestMarker GetMarker(int pos)
        {
            return _markersList[pos];
        }

        private void OnHideLoading()
        {
            MonoSingleton<SceneLoader>.Instance.LoadFinished -= OnHideLoading;

            MoveAndUnlock();
        }

        /// <summary>
        /// Camera movement stays locked until OnCompleteMoveHandler runs at the end of the tween.
        /// </summary>
        private void MoveAndUnlock()
        {
            _camera.IsLockedMove = true;
            _camera.MoveOnWithTween(
                _markersList[_questData.LastOpenMissionIndex].transform.position,
                1,
                OnCompleteMoveHandler);
        }

        private void MoveCameraOnMission(int missionIndex)
        {
            // Clamps -1 (no open mission) and any other negative index to the first marker.
            missionIndex = missionIndex > 0 ? missionIndex : 0;

            var currentMarker = _markersList[missionIndex];
            if (currentMarker != null)
            {
                var position = currentMarker.transform.position;
                _camera.MoveOn(new Vector2(position.x, position.y));
            }
        }

        private void MoveCameraOnSpecialQuest()
        {
            if (_specialQuestMarker != null)
            {
                var position = _specialQuestMarker.transform.position;
                _camera.MoveOn(new Vector2(position.x, position.y));
            }
        }

        private void OnCompleteMoveHandler()
        {
            _camera.IsLockedMove = false;
            _markersList[_questData.LastOpenMissionIndex].Unlock(true, true);
            // Clearing the id stops the next Init from repeating the travel-and-unlock animation.
            MapInfo.NewMissionId = 0;
        }

        /// <summary>
        /// Runs before InitializeMarkers. For example, with 10 pooled markers and 7 missions,
        /// indices 9 down to 7 are deactivated and hidden.
        /// </summary>
        private void HideNotUsedMarkers()
        {
            if (_markersList.Count > _questData.Missions.Count)
            {
                for (var i = _markersList.Count - 1; i >= _questData.Missions.Count; i--)
                {
                    _markersList[i].Deactivate();
                    _markersList[i].gameObject.SetActive(false);
                }
            }
        }

        private void InitializeMarkers()
        {
            // New markers are gathered here and appended after the loop. They are created only for
            // indices at or past the current count, so appending keeps the list in mission order.
            var unusedMarkers = new List<QuestMarker>();

            // Mission X and Y are both divided by backBoundsSizeX * 100 and scaled across the
            // bounds, so positions are centred on the world origin. For example, a bounds width of
            // 20 and a backBoundsSizeX of 10 give a divisor of 1000; X = 500 maps to 20 * 0.5 - 10
            // = 0.
            var worldBounds = _backBoundsMax - _backBoundsMin;
            var sizeX = _backBoundsSizeX * 100;
            var offset = worldBounds.x / 2;

            for (var i = 0; i < _questData.Missions.Count; i++)
            {
                QuestMarker marker = null;
                if (_markersList.Count > i)
                {
                    marker = _markersList[i];
                    marker.gameObject.SetActive(true);
                }
                else
                {
                    marker = UnityEngine.Object.Instantiate<QuestMarker>(_questMarkerPrefab);
                    marker.transform.parent = _parent.transform;
                    unusedMarkers.Add(marker);
                }

                // Every marker, reused or new, is deactivated and then given this mission's data
                // and unlock, last-mission and reward state.
                marker.Deactivate();
                marker.PositionIndex = i + 1;
                marker.MissionId = _questData.Missions[i].Id;
                marker.EnergyCost = _questData.Missions[i].EnergyCost;
                marker.MissionStar = _questData.MissionStars[i];
                marker.Initialize(_questData.IsMissionUnlocked(i), _questData.IsLastMission(i), _questData.IsRewardAvailable());

                // Z is taken from the parent, so markers sit in the parent's depth plane.
                var pos = new Vector3(worldBounds.x * (_questData.Missions[i].X / sizeX) - offset, worldBounds.y * (_questData.Missions[i].Y / sizeX) - worldBounds.y / 2, _parent.transform.position.z);
                marker.transform.position = pos;
            }

            _markersList.AddRange(unusedMarkers);
        }

        /// <summary>
        /// The special marker is created once and then only shown or hidden. It is hidden when
        /// there is no special quest or when IsEnabled reports false for App.Instance.CurrentTime.
        /// The start and end out values are not used here.
        /// </summary>
        private void InitializeSpectialQuestMarker(Quest specialQuest)
        {
            if (specialQuest == null)
            {
                if (_specialQuestMarker != null)
                {
                    _specialQuestMarker.gameObject.SetActive(false);
                }

                return;
            }

            DateTime start;
            DateTime end;
            var enabled = specialQuest.IsEnabled(App.Instance.CurrentTime, out start, out end);

            if (!enabled)
            {
                if (_specialQuestMarker != null)
                {
                    _specialQuestMarker.gameObject.SetActive(false);
                }

                return;
            }

            if (_specialQuestMarker != null)
            {
                _specialQuestMarker.gameObject.SetActive(true);
            }
            else
            {
                _specialQuestMarker = UnityEngine.Object.Instantiate<SpecialQuestMarker>(_specialQuestMarkerPrefab);
            }

            var marker = _specialQuestMarker;

            Vector3 worldBounds = _backBoundsMax - _backBoundsMin;
            float sizeX = _backBoundsSizeX * 100;
            float offset = worldBounds.x / 2;

            marker.transform.parent = _parent.transform;
            marker.Quest = specialQuest;
            marker.Initialize();
            // Uses the same coordinate mapping as mission markers, but with a fixed z of -1
            // instead of the parent's z.
            var pos = new Vector3(worldBounds.x * (specialQuest.SpecialParameters.MarkerX / sizeX) - offset, worldBounds.y * (specialQuest.SpecialParameters.MarkerY / sizeX) - worldBounds.y / 2, -1);
            marker.transform.position = pos;
        }
    }
}
