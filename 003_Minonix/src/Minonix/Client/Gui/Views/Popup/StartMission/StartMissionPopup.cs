/*
 * Drives the popup shown before a mission starts. It has three layouts: campaign mission, special
 * mission (StartSpecialMissionVO) and clan boss raid (StartClanRaidBossVo), and Init picks one
 * from the runtime type of Data. Init sets up the champion selector, shows the matching reward or
 * raid content and raises OnInit, after which a listener can fetch reward info and hand it back
 * through SetMissionRewardInfo. The IsDisable property controls whether the play button is usable,
 * and it is updated when reward content loads, when child cooldown views unlock and when the
 * selected champion changes. A play click stores the selected champion as current and raises
 * PlayButtonClickedEvent.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.Progress;
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.StartMission.SelectChampion;
using Minonix.Client.Gui.Views.SelectChampion;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Client.Statistics.Events;
using Minonix.Client.Statistics.Signals;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class StartMissionPopup : HeroesPopup<StartMissionVO>
    {
        [UsedImplicitly, UnityEngine.SerializeField] private GameObject _titleText;
        [UsedImplicitly, UnityEngine.SerializeField] private LocalizedText _questNameText;
        [UsedImplicitly, UnityEngine.SerializeField] private GameObject _clanBossText;
        [UsedImplicitly, UnityEngine.SerializeField] private tk2dUIItem _playButton;
        [UsedImplicitly, UnityEngine.SerializeField] private ChampionSelector _championSelector;
        [UsedImplicitly, UnityEngine.SerializeField] private Text _playButtonText;
        [UsedImplicitly, UnityEngine.SerializeField] private Text _energyCost;
        [UsedImplicitly, UnityEngine.SerializeField] private DisableableButton _disableableButton;
        [UsedImplicitly, UnityEngine.SerializeField] private SpecialMayDropContent _specialMayDropContent;
        [UsedImplicitly, UnityEngine.SerializeField] private CampaignMayDropContent _campaignMayDropContent;
        [UsedImplicitly, UnityEngine.SerializeField] private ClanRaidContent _clanRaidContent;
        [UsedImplicitly, UnityEngine.SerializeField] private Transform _playButtonTransform;

        /// <summary>
        /// Mission id from the previous Init, starting at 0; Init compares against it so the
        /// statistics event is sent only when a different mission is shown.
        /// </summary>
        private int _missionNumber;
        private bool _isDisable;
        /// <summary>
        /// Champion seen on the last Update; when the selector returns a different reference, the
        /// cooldown is checked again.
        /// </summary>
        private GameChampion _selectedChampion;
        private bool _isSpecial;

        /// <summary>
        /// Raised at the end of Init, after all layout is set, so listeners see the fully
        /// configured popup.
        /// </summary>
        public event Action OnInit;
        public event Action OnGetEnabled;
        public event Action PlayButtonClickedEvent;

        [UsedImplicitly, Inject]
        public ShowCardDescriptionSignal ShowCardDescriptionSignal { get; set; }

        [UsedImplicitly, Inject]
        public Minonix.Client.Core.IApp App { get; set; }

        [UsedImplicitly, Inject]
        public SendStatisticEventSignal SendStatisticEventSignal { get; set; }

        public bool IsClanBoss { get; set; }

        public Transform PlayButtonTransform { get { return _playButtonTransform; } }

        public int MissionId { get { return Data.MissionId; } }

        public int EnergyCost { get { return Data.EnergyCost; } }

        public tk2dUIItem PlayButton
        {
            get { return _playButton; }
        }

        public Transform MayDropContent
        {
            get { return _campaignMayDropContent.transform; }
        }

        public bool IsDisable
        {
            get { return _isDisable; }
            set
            {
                // Disabling turns off both the tk2d click item and the DisableableButton visuals;
                // OnGetEnabled fires on every set to false, even if the popup was already enabled.
                _playButton.enabled = !value;
                _disableableButton.SetEnabled(!value);
                _isDisable = value;

                if (!value && OnGetEnabled != null)
                {
                    OnGetEnabled();
                }
            }
        }

        internal Gui.Services.IValueObject CurrentData
        {
            get { return Data; }
        }

        /// <summary>
        /// Returns the transform of the first campaign reward item whose runtime type is T, and
        /// falls back to the first item when none matches; only the campaign content is searched,
        /// never the special one.
        /// </summary>
        public Transform MayDropContentItem<T>()
        {
            for (int i = 0; i < _campaignMayDropContent.RewardInfoList.Items.Count; i++)
            {
                if (_campaignMayDropContent.RewardInfoList.Items[i] is T)
                {
                    return _campaignMayDropContent.RewardInfoList.Items[i].Transform;
                }
            }
            return _campaignMayDropContent.RewardInfoList.Items[0].Transform;
        }

        public void SetMissionRewardInfo(GetMissionRewardInfoSuccess reward, MissionStar missionStar)
        {
            if (reward == null)
            {
                return;
            }

            // Special missions pass their progress, quest count and unlock flag; campaign missions
            // pass only whether this mission id is among the completed missions.
            if (Data is StartSpecialMissionVO)
            {
                var specialMission = (StartSpecialMissionVO)Data;
                _specialMayDropContent.Init(reward, missionStar, Data.MissionId, specialMission.SpecialProgress,
                    specialMission.SpectialQuestCount, specialMission.IsUnlocked);
            }
            else
            {
                _campaignMayDropContent.Init(reward, missionStar,
                    App.UserInfo.CampaignProgress.CompletedMissionIds.ContainsKey(Data.MissionId));
            }
        }

        public void ApplySelectedChampionCooldown(GameChampion champion = null)
        {
            // With no argument the selector's current champion is used. Clan boss missions read
            // the clan boss cooldown and all others the special mission cooldown; a remaining
            // 00:02:00 disables the popup, and only zero or less enables it.
            champion = champion ?? _championSelector.SelectedChampion;
            var missionCooldown = IsClanBoss
                ? champion.GetClanBossMissionCooldown()
                : champion.GetSpecialMissionCooldown();
            IsDisable = missionCooldown > TimeSpan.Zero;
        }

        protected override void Awake()
        {
            base.Awake();

            _playButton.OnClick += OnPlayButtonClicked;
            _campaignMayDropContent.ItemClickHandler += OnItemClickHandler;
            _campaignMayDropContent.AssetsLoadedHandler += OnAssetsLoaded;
            _specialMayDropContent.ItemClickHandler += OnItemClickHandler;
            _specialMayDropContent.AssetsLoadedHandler += OnAssetsLoaded;

            // Passing true includes inactive children, so cooldown views that are hidden now are
            // still subscribed; OnDestroy repeats the same search to unsubscribe them.
            var cooldownViews = transform.GetComponentsInChildren<CooldownView>(true);
            if (cooldownViews != null)
            {
                foreach (var cooldownView in cooldownViews)
                {
                    cooldownView.Unlocked += CooldownViewUnlockedHandler;
                }
            }
        }

        protected override void Init()
        {
            // For example, reopening mission 12 right after mission 12 sends nothing, while
            // switching from 12 to 13 sends one event with mission 13's campaign index; an id of 0
            // never sends.
            if (_missionNumber != Data.MissionId && Data.MissionId != 0)
            {
                SendStatisticEventSignal.Dispatch(StatisticsEventType.StartMissionPopup, App.Settings.CampaignSettings.GetMissionIndex(Data.MissionId));
            }

            _missionNumber = Data.MissionId;
            _questNameText.UpdateValue("mission_" + Data.MissionId);
            _energyCost.text = Data.EnergyCost.ToString();

            _isSpecial = Data is StartSpecialMissionVO;
            IsClanBoss = Data is StartClanRaidBossVo;

            // Special and clan boss missions both require an explicit champion, and this flag
            // makes InitPlayButtonLayout center the play text and hide the energy cost.
            var forceSelectChampion = (_isSpecial || IsClanBoss);

            var userChampions = App.UserInfo.UserChampions;
            _championSelector.Initialize(userChampions.ActiveChampionsSlots, userChampions.CurrentChampion, _isSpecial, IsClanBoss);

            if (_isSpecial)
            {
                _clanRaidContent.gameObject.SetActive(false);
                _specialMayDropContent.gameObject.SetActive(true);
                _campaignMayDropContent.gameObject.SetActive(false);
                _specialMayDropContent.App = App;
                _specialMayDropContent.SpecialMissionTime = ((StartSpecialMissionVO)Data).SpectialQuestTime;
                // A locked special mission hides the play button entirely instead of disabling it.
                _playButton.gameObject.SetActive(((StartSpecialMissionVO)Data).IsUnlocked);
            }
            else if (IsClanBoss)
            {
                _playButton.gameObject.SetActive(true);
                _clanRaidContent.gameObject.SetActive(true);
                _specialMayDropContent.gameObject.SetActive(false);
                _campaignMayDropContent.gameObject.SetActive(false);
                _clanRaidContent.Init(Data as StartClanRaidBossVo);
            }
            else
            {
                _playButton.gameObject.SetActive(true);
                _clanRaidContent.gameObject.SetActive(false);
                _specialMayDropContent.gameObject.SetActive(false);
                _campaignMayDropContent.gameObject.SetActive(true);
            }

            InitText(IsClanBoss);
            InitPlayButtonLayout(forceSelectChampion);

            if (OnInit != null)
            {
                OnInit();
            }
        }

        protected override void OnDestroy()
        {
            _playButton.OnClick -= OnPlayButtonClicked;
            _campaignMayDropContent.ItemClickHandler -= OnItemClickHandler;
            _campaignMayDropContent.AssetsLoadedHandler -= OnAssetsLoaded;
            _specialMayDropContent.ItemClickHandler -= OnItemClickHandler;
            _specialMayDropContent.AssetsLoadedHandler -= OnAssetsLoaded;

            var cooldownViews = transform.GetComponentsInChildren<CooldownView>(true);
            if (cooldownViews != null)
            {
                foreach (var cooldownView in cooldownViews)
                {
                    cooldownView.Unlocked -= CooldownViewUnlockedHandler;
                }
            }

            base.OnDestroy();
        }

        private void InitText(bool isClanBoss)
        {
            _titleText.SetActive(!isClanBoss);
            _questNameText.gameObject.SetActive(!isClanBoss);
            _clanBossText.gameObject.SetActive(isClanBoss);
        }

        private void InitPlayButtonLayout(bool isSpecial)
        {
            // In the centered case the pivot and anchors sit at 0.5 horizontally; otherwise they
            // are pinned to the left edge at 0, and anchoredPosition is reset so the text sits
            // exactly on that anchor.
            _playButtonText.rectTransform.pivot = isSpecial ? new Vector2(0.5f, 0.5f) : new Vector2(0f, 0.5f);
            var anchor = isSpecial? 0.5f : 0f;
            _playButtonText.rectTransform.anchorMin = new Vector2(anchor, 0.5f);
            _playButtonText.rectTransform.anchorMax = new Vector2(anchor, 0.5f);
            _playButtonText.rectTransform.anchoredPosition = Vector3.zero;
            _energyCost.gameObject.SetActive(!isSpecial);
        }

        private void Update()
        {
            // Campaign missions skip this polling because their availability does not depend on a
            // champion cooldown.
            if (!_isSpecial && !IsClanBoss)
            {
                return;
            }

            var champion = _championSelector.SelectedChampion;
            // This is a reference comparison, so the cooldown is recomputed only when the
            // selection changes, not on every frame.
            if (champion == _selectedChampion)
            {
                return;
            }

            _selectedChampion = champion;

            ApplySelectedChampionCooldown(_selectedChampion);
        }

        private void OnAssetsLoaded()
        {
            // Runs when either may-drop content reports its assets loaded; a campaign mission
            // becomes playable here, while a special mission becomes playable only if the champion
            // has no cooldown.
            if (Data is StartSpecialMissionVO)
            {
                ApplySelectedChampionCooldown();
            }
            else
            {
                IsDisable = false;
            }
        }

        private void OnItemClickHandler(BaseScrollViewItem item)
        {
            // Card descriptions are not shown while the popup is inactive, while it is disabled,
            // or before the base tutorial is complete.
            if (IsActiveNow == false || IsDisable || App.UserInfo.BaseTutorialCompleted == false)
            {
                return;
            }
            ShowCardDescriptionSignal.Dispatch(item);
        }

        private void OnPlayButtonClicked()
        {
            if (_championSelector.SelectedChampion == null)
            {
                return;
            }

            //avoid second fast click
            _playButton.enabled = false;

            // In debug mode the popup just closes without raising the play event.
            if (ValueObject.IsDebug)
            {
                Close();
                return;
            }

            // The current champion is updated only when a listener is attached, right before that
            // listener is notified.
            if (PlayButtonClickedEvent != null)
            {
                App.UserInfo.UserChampions.SelectCurrentChampion(_championSelector.SelectedChampion.BaseId);
                PlayButtonClickedEvent();
            }
        }

        private void CooldownViewUnlockedHandler()
        {
            // When a cooldown ends in a child view, availability is checked again for special and
            // clan boss missions; campaign missions ignore this.
            if (Data is StartSpecialMissionVO || Data is StartClanRaidBossVo)
            {
                ApplySelectedChampionCooldown();
            }
        }
    }
}
