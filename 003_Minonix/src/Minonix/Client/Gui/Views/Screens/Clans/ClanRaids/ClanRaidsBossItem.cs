/*
 * Row for one clan boss in the raids list. Initialize sets the localized name, description and
 * card, then switches the row into one of four modes: in progress, defeated, locked or ready. Each
 * mode sets which buttons, bars and labels are visible. Defeated mode starts a revive countdown
 * that Update refreshes about twice a second; when the countdown reaches zero, the row switches to
 * ready mode by itself. Ready mode checks the user's clan rights and whether the boss can be
 * opened. Click handlers are attached while the row is enabled.
 */
using System;
using Minonix.Client.Common.Models;
using Common.Models.Clans;
using Minonix.Client.Core;
using Minonix.Client.Core.Extensions;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Champions;
using Minonix.Client.Gui.Views.Screens.Clans.Popup;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Motor.Model.Extensions;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanRaids
{
    public class ClanRaidsBossItem : BaseScrollViewPoolItem<ClanBossModel>
    {
        [SerializeField]
        private LocalizedText _name;
        
        [SerializeField]
        private LocalizedText _statusText;
        
        [SerializeField]
        private LocalizedText _descText;
        
        [SerializeField]
        private GameObject _healthProgressBarGameObject;
        
        [SerializeField]
        private tk2dUIProgressBar _healthProgressBar;
        
        [SerializeField]
        private Text _currentHp;
        
        [SerializeField]
        private Text _totalHp;

        [SerializeField]
        private Text _unlockClanPoints;
        
        [SerializeField]
        private GameObject _openBtnGameObject;
        
        [SerializeField]
        private GameObject _attackBtnGameObject;
        
        [SerializeField]
        private GameObject _bossDefeatedGameObject;
        
        [SerializeField]
        private LocalizedText _bossDefeatedText;

        [SerializeField]
        private tk2dUIItem _btn;

        [SerializeField]
        private tk2dUIItem _infoBtn;

        [SerializeField]
        private ClanBossCardView _clanBossCardView;

        /// <summary>
        /// Countdown state: _reviveTime is the total wait, _passedTime adds up frame time since the
        /// countdown started, and _timeStamp is the Time.time of the last text refresh.
        /// </summary>
        private bool _isTimerRun;
        private TimeSpan _reviveTime;
        private float _passedTime;
        private float _timeStamp;

        public ClanBossModel ClanBossModel { get; private set; }
        public string BossName { get; private set; }

        public override void Initialize(ClanBossModel valueObject)
        {
            ClanBossModel = valueObject;
            
            // Localization keys are built from the boss identifier and its current evolve value,
            // so every evolve stage has its own name and description.
            _name.UpdateValue($"clanboss_{valueObject.ClanBoss.Identifier}_{valueObject.ClanBoss.CurrentEvolve}_name");
            _descText.UpdateValue($"clanboss_{valueObject.ClanBoss.Identifier}_{valueObject.ClanBoss.CurrentEvolve}_desc");
            _clanBossCardView.Init(valueObject.ClanBoss);
            // Read after UpdateValue, so it holds the localized text of the name field.
            BossName = _name.TextObject.text;

            // A type not handled here leaves the row as the previous model left it.
            switch (ClanBossModel.ClanBossModelType)
            {
                case ClanBossModelType.InProgress:
                    RaidInProgressMode();
                    break;
                
                case ClanBossModelType.Defeated:
                    DefeatedMode();
                    break;
                
                case ClanBossModelType.Locked:
                    LockedMode();
                    break;
                
                case ClanBossModelType.Ready:
                    ReadyForRaidMode();
                    break;
            }
        }

        public void RaidInProgressMode()
        {
            // Stops any revive countdown left over from an earlier model on this pooled row.
            _isTimerRun = false;
            _bossDefeatedGameObject.SetActive(false);
            _statusText.gameObject.SetActive(false);
            _btn.gameObject.SetActive(true);
            _openBtnGameObject.SetActive(false);
            _attackBtnGameObject.SetActive(true);
            _healthProgressBarGameObject.SetActive(true);
            
            // The bar shows the share of health left. For example, 250 current out of 1000 max
            // gives 0.25. The cast to float keeps integer division from making it 0.
            _healthProgressBar.Value = (float) ClanBossModel.CurrentHp / ClanBossModel.ClanBoss.StatsInfo.Hp;
            _currentHp.text = ClanBossModel.CurrentHp.ToString();
            _totalHp.text = ClanBossModel.ClanBoss.StatsInfo.Hp.ToString();
        }

        protected override void Update()
        {
            base.Update();

            if (_isTimerRun)
            {
                // Elapsed time is added up every frame, but the text is redrawn only once at least
                // 0.5 seconds have passed since the last redraw.
                _passedTime += Time.deltaTime;
                
                if (Time.time - _timeStamp >= 0.5f)
                {
                    _timeStamp = Time.time;

                    // Remaining time is the revive time minus the elapsed seconds. For example, a
                    // 10 s revive after 10.2 s elapsed gives a negative value, which ends the
                    // countdown.
                    var time = _reviveTime.Subtract(TimeSpan.FromSeconds(_passedTime));
                    if (time.TotalSeconds > 0)
                    {
                        var timeFormat = time.GetFormatedTime();
                        _statusText.UpdateValue(LocalizedTextKey.ClanRaidBossStatusRevive, timeFormat);    
                    }
                    else
                    {
                        _isTimerRun = false;
                        // Resetting both counters lets a later DefeatedMode start from zero.
                        _passedTime = _timeStamp = 0;
                        ReadyForRaidMode();
                    }
                }
            }
        }

        private void DefeatedMode()
        {
            _openBtnGameObject.SetActive(false);
            _attackBtnGameObject.SetActive(false);
            _healthProgressBarGameObject.SetActive(false);
            _btn.gameObject.SetActive(false);
            _statusText.gameObject.SetActive(true);
            _bossDefeatedGameObject.SetActive(true);
            _clanBossCardView.SetLocked();
            
            // The total wait comes from the model, and the label is drawn right away, before the
            // first Update refresh.
            _reviveTime = ClanBossModel.GetClanBossRefreshTime();
            
            _passedTime = 0;
            _isTimerRun = true;
            _statusText.UpdateValue(LocalizedTextKey.ClanRaidBossStatusRevive, _reviveTime.GetFormatedTime());
            _bossDefeatedText.UpdateValue(LocalizedTextKey.ClanRaidBossDefeated);
        }

        private void LockedMode()
        {
            _isTimerRun = false;
            _bossDefeatedGameObject.SetActive(true);
            _statusText.gameObject.SetActive(true);
            _btn.gameObject.SetActive(false);
            _healthProgressBarGameObject.SetActive(false);
            _clanBossCardView.SetLocked();
            
            _statusText.UpdateValue(LocalizedTextKey.ClanRaidBossStatusLocked);
            // A locked boss shows a hint that the previous boss has to be defeated first.
            _bossDefeatedText.UpdateValue(LocalizedTextKey.ClanRaidBossDefeatPreviuos);
        }

        private void ReadyForRaidMode()
        {
            // Also reached from Update when the countdown ends, so it stops the timer itself.
            _isTimerRun = false;
            _healthProgressBarGameObject.SetActive(false);
            _statusText.UpdateValue(LocalizedTextKey.ClanRaidBossStatusReady);

            // Only users whose rights pass CanOpenBoss get the open button, and only when the
            // model's CanOpen is true; the cost shown is the boss's RequiredClanPoints. Other
            // users see a locked-clan hint, and users with rights see a not-enough-points hint
            // when CanOpen is false.
            if (ClanRightsResolver.CanOpenBoss(App.Instance.UserInfo.ClanMemberInfo.Rights))
            {
                if (ClanBossModel.CanOpen)
                {
                    _bossDefeatedGameObject.SetActive(false);
                    _btn.gameObject.SetActive(true);
                    _openBtnGameObject.SetActive(true);
                    _attackBtnGameObject.SetActive(false);
                    _unlockClanPoints.text = ClanBossModel.ClanBoss.RequiredClanPoints.ToString();
                }
                else
                {
                    _btn.gameObject.SetActive(false);
                    _bossDefeatedGameObject.SetActive(true);
                    _bossDefeatedText.UpdateValue(LocalizedTextKey.ClanRaidBossNotEnoughClanPoints);
                }
            }
            else
            {
                _btn.gameObject.SetActive(false);
                _bossDefeatedGameObject.SetActive(true);
                _bossDefeatedText.UpdateValue(LocalizedTextKey.ClanRaidBossLockedClan);
            }
        }

        private void OnEnable()
        {
            _btn.OnClick += BtnOnClickHandler;
            _infoBtn.OnClick += InfoBtnOnClick;
        }

        private void OnDisable()
        {
            _btn.OnClick -= BtnOnClickHandler;
            _infoBtn.OnClick -= InfoBtnOnClick;
        }

        /// <summary>
        /// Passes the click on to the OnClick inherited from the pooled item base.
        /// </summary>
        private void BtnOnClickHandler()
        {
            OnClick();
        }

        private void InfoBtnOnClick()
        {
            // The damage info popup is keyed by the boss BaseId, not by its identifier.
            ViewManager.Instance.AddView("ClanBossDamageInfoPopup", new ClanBossDamageInfoPopupVo
            {
                BossId = ClanBossModel.ClanBoss.BaseId
            });
        }
    }
}
