/*
 * Picks a mission worth replaying and steers the player to it. Run searches the opened campaigns
 * for a completed mission whose second reward holds a unit the user lacks, then arms Update. Once
 * no views are open, Update takes one of two paths. If the found mission lies in a different
 * quest, the world map opens on its campaign with the quest highlighted. Otherwise selection
 * starts on the map screen. StartSelectMission sets the marker and dialogue window, moves the
 * camera and runs the base step.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Tutorials.New;
using Minonix.Client.Core;
using Minonix.Client.Dialogues;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Widgets.Carousel;
using Minonix.Client.Map;
using Minonix.Client.Scene;
using JetBrains.Annotations;
using Motor.Model;
using UnityEngine;
using Minonix.Client.Battle.Domain;

namespace Assets.Scripts.Tutorials.ReplayMission
{
  public class SelectMissionForReplayStep : SelectMissionStep
  {
    [Inject]
    public IApp App { get; set; }

    [Inject]
    public ISettings Settings { get; set; }

    [SerializeField] private CarouselView _islandsCarouselView;
  [SerializeField] private WorldMap _worldMap;
  private int _questId;
  private int _questIndex;
  private int _campaignId;
  private Action _action;
    private WorldMapQuest _quest;
    private int _missionIndex = -1;
  private MapScreenView _mapScreen;

  [Inject] public INavigationService NavigationService { get; set; }
  [Inject] public IViewManager ViewManager { get; set; }

  private bool _worldMapTutorial;
  /// <summary>
  /// Set by Run and cleared before either branch in Update acts, so each branch runs at most once
  /// per Run.
  /// </summary>
  private bool _isActive;

  public override void Run(Action action = null)
  {
    TutorialBackground.SetBlockScreen(false);
    _action = action;
    GetMarkerIndexForWinUnit();
    _isActive = true;
  }

  private void Update()
  {
    if (!_isActive)
    {
      return;
    }
    // Nothing happens while any view is still open, and the check repeats each frame until the
    // count reaches zero.
    if (ViewManager.GetCountViews() == 0)
    {
      if (_worldMapTutorial)
      {
        _isActive = false;
        ViewManager.CloseAllViews(true);
        ShowIsland();
      }
      else if (IsMapScreenEnabled)
      {
        _isActive = false;
        ViewManager.CloseAllViews(true);
        StartSelectMission(_missionIndex);
      }
    }
  }

  /// <summary>
  /// Reports true when no MapScreenView can be found, so selection is not held back by a missing
  /// screen. A found screen is cached for later calls.
  /// </summary>
  private bool IsMapScreenEnabled
  {
    get
    {
      if (_mapScreen == null)
      {
        _mapScreen = NavigationService.GetScreen<MapScreenView>();
      }
      if (_mapScreen == null)
      {
        return true;
      }
      return _mapScreen.isActiveAndEnabled;
    }
  }

  private void MoveCameraOnMission(int missionIndex)
  {
    var marker = _mapNavigation.GetMarker(missionIndex);
    if (marker != null)
    {
      var delta = marker.transform.position;
      var cameraController = _camera.GetComponent<OrthoCameraController>();
      cameraController.MoveOn(new Vector2(delta.x, delta.y));
    }
  }

  private void GetMarkerIndexForWinUnit()
  {
    GetMissionIndexForWinUnit();
    var _battleSettings = App.BattleSettings as CampaignBattleSettings;
    // True only when three things hold: the battle settings are campaign ones, a mission was
    // found, and its quest differs from the quest of the mission just played.
    _worldMapTutorial = _battleSettings != null && _questId != Settings.CampaignSettings.GetMission(_battleSettings.CurrentMission.MissionId).QuestId && _missionIndex != -1;
    if (_worldMapTutorial)
    {
      SceneLoader.Instance.GetContext("Map").PopHandler();
    }
  }

  private void ShowIsland()
  {
    TutorialBackground.SetBlockScreen(true);
    TutorialBackground.Collider.enabled = true;
    _islandsCarouselView.AllowSwipeScrolling = false;
    _worldMap = NavigationService.GetScreen<WorldMap>();
    NavigationService.Navigate(_worldMap);
    _worldMap.SetPage(_campaignId, false);
    _quest = _worldMap.GetCampaignById(_campaignId).GetQuest(_questIndex);
    _worldMap.OnIslandLoadCompleteAction += OnIslandLoadCompleteAction;
    TutorialBackground.AddArrow(_quest.transform.position, Vector3.zero, Vector2.zero);
    TutorialBackground.AddObjToTop(new[] { _quest.transform });
    TutorialBackground.Show(0.3f);
  }

  private void OnIslandLoadCompleteAction()
  {
    _worldMap.OnIslandLoadCompleteAction -= OnIslandLoadCompleteAction;
    TutorialBackground.Hide(0.2f);
    _islandsCarouselView.AllowSwipeScrolling = true;
    StartSelectMission(_missionIndex);
  }

  private void StartSelectMission(int missionIndex)
  {
    TutorialBackground.SetBlockScreen(true);
    // A missing match (-1) falls back to marker 0. Indexes above 2 put the window at the bottom
    // with shift -4, and others at the top with -1. For example, index 4 gives Bottom/-4.
    _markerIndex = missionIndex == -1 ? 0 : missionIndex;
    if (_markerIndex > 2)
    {
      _windowPosition = DialoguePlayer.WindowNpcPosition.Bottom;
      _windowShift = -4f;
    }
    else
    {
      _windowPosition = DialoguePlayer.WindowNpcPosition.Top;
      _windowShift = -1f;
    }
    MoveCameraOnMission(_markerIndex);
    base.Run(_action);
  }

  private void GetMissionIndexForWinUnit()
  {
    var campaignIndexList = new List<int>();
    campaignIndexList.AddRange(App.UserInfo.CampaignProgress.OpenedCampaigns);
    // Campaigns are tried in the order the progress lists them, the first campaign is skipped, and
    // the first hit wins.
    for (var i = 0; i < campaignIndexList.Count; i++)
    {
      if (campaignIndexList[i] == Settings.GameSettings.FirstCampaignId)
      {
        continue;
      }
      var campaign = Settings.CampaignSettings.GetCampaignById(campaignIndexList[i]);
      _missionIndex = GetMissionIndexFromCampaign(campaign);
      if (_missionIndex != -1)
      {
        _campaignId = campaignIndexList[i];
        return;
      }
    }
  }

  private int GetMissionIndexFromCampaign(Campaign campaign)
  {
    // Quests are scanned from last to first with special ones skipped, and _questId and
    // _questIndex are recorded only on a hit.
    for (var i = campaign.Quests.Count - 1; i >= 0; i--)
    {
      if (campaign.Quests[i].IsSpecial)
      {
        continue;
      }
      _missionIndex = GetMissionIndexFromQuest(campaign.Quests[i].Id);
      if (_missionIndex != -1)
      {
        _questId = campaign.Quests[i].Id;
        _questIndex = i;
        return _missionIndex;
      }
    }
    return -1;
  }

  private int GetMissionIndexFromQuest(int questId)
  {
    var missions = Settings.CampaignSettings.GetQuestMissions(questId);
    // Returns the highest index whose mission is completed and whose second reward includes a unit
    // the user does not own. For example, take three missions where index 2 is not completed and
    // index 1 is completed with an unowned unit: the result is 1.
    for (var m = missions.Count - 1; m >= 0; m--)
    {
      if (App.UserInfo.CampaignProgress.CompletedMissionIds.ContainsKey(missions[m].Id))
      {
        for (var u = 0; u < missions[m].SecondReward.Units.Count; u++)
        {
          if (App.UserInfo.GetUserUnit(missions[m].SecondReward.Units[u]) == null)
          {
            return m;
          }
        }
      }
    }
    return -1;
  }
}
}
