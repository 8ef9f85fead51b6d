/*
 * Drives the clan raids tab, which shows the clan's points and a list of clan bosses. On enable it
 * subscribes to buttons, the points value and three boss signals, shows a loader, and requests the
 * player's clan info. The list is built when the service calls back. Clicking a boss opens an
 * under-attack popup, a start-mission popup, or asks the service to open the boss, depending on
 * the boss state and whether anyone is attacking it. Any boss open, start or finish signal hides
 * the loader and refreshes the list from ClanModel.ClanBosses. OnDisable undoes every subscription
 * made in OnEnable.
 */
#region using

using System;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.BossUnderAttack;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Notifications;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using Motor.Shared;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanRaids
{
    public class ClanRaidsContent : View
    {
        [UsedImplicitly, Inject]
        public IClanModel ClanModel { get; set; }

        [UsedImplicitly, Inject]
        public IViewManager ViewManager { get; set; }

        [UsedImplicitly, Inject]
        public IClanService ClanService { get; set; }

        [UsedImplicitly, Inject]
        public IApp App { get; set; }

        [UsedImplicitly, Inject]
        public ClansSingnals.OpenClanBossClanSignal OpenClanBossClanSignal { get; private set; }

        [UsedImplicitly, Inject]
        public ClansSingnals.StartClanBossClanSignal StartClanBossClanSignal { get; private set; }

        [UsedImplicitly, Inject]
        public ClansSingnals.FinishClanBossClanSignal FinishClanBossClanSignal { get; private set; }

        [SerializeField]
        private Text _clanPoints;

        [SerializeField]
        private tk2dUIItem _rulesBtn;

        [SerializeField]
        private ClanRaidsBossesList _clanRaidsBossesList;
        
        [SerializeField]
        private GameObject _loaderGameObject;

        /// <summary>
        /// Each subscription here has a matching removal in OnDisable. Keep them paired so handlers
        /// aren't added twice across enable cycles.
        /// </summary>
        private void OnEnable()
        {
            _rulesBtn.OnClick += RulesBtnOnClickHandler;
            _clanRaidsBossesList.ItemClicked += ClanRaidsBossesListOnItemClicked;

            Init();

            // The null checks let OnEnable run even when these injected properties haven't been
            // filled.
            if (ClanModel != null)
                ClanModel.ClanPoints.Changed += ClanPointsOnChanged;

            if (OpenClanBossClanSignal != null)
                OpenClanBossClanSignal.AddListener(ClanBossNotificationHandler);

            if (StartClanBossClanSignal != null)
                StartClanBossClanSignal.AddListener(ClanBossNotificationHandler);

            if (FinishClanBossClanSignal != null) 
                FinishClanBossClanSignal.AddListener(ClanBossNotificationHandler);
        }

        /// <summary>
        /// The loader stays visible until OnGetMyClanInfoSuccess or a boss signal hides it.
        /// </summary>
        private void Init()
        {
            _loaderGameObject.SetActive(true);

            if (ClanService != null)
            {
                // This runs only on the first visit where the key is absent. It stores the
                // OpenClanRaid key with its own name as the value, deletes the ClanRaids key, and
                // saves the prefs at once.
                if (!PlayerPrefs.HasKey(NewsNotification.SubscriberType.OpenClanRaid.ToString()))
                {
                    PlayerPrefs.SetString(NewsNotification.SubscriberType.OpenClanRaid.ToString(), NewsNotification.SubscriberType.OpenClanRaid.ToString());
                    PlayerPrefs.DeleteKey(NewsNotification.SubscriberType.ClanRaids.ToString());
                    PlayerPrefs.Save();
                }
                
                // The response may arrive after the view has closed, which is why the callback
                // checks that the object is active.
                ClanService.GetMyClanInfo(OnGetMyClanInfoSuccess);
            }
        }

        /// <summary>
        /// The three boss signals share this handler and ignore the boss id. It hides the loader,
        /// swaps in the model's current boss list and asks the list to update its items in place.
        /// </summary>
        private void ClanBossNotificationHandler(int bossId)
        {
            _loaderGameObject.SetActive(false);

            _clanRaidsBossesList.Items = ClanModel.ClanBosses;
            _clanRaidsBossesList.UpdateListByItemId();
        }

        /// <summary>
        /// The fraction is floored before display. For example, 1234.9 becomes "1234".
        /// </summary>
        private void ClanPointsOnChanged(double i)
        {
            _clanPoints.text = ((int) Math.Floor(i)).ToString();
        }

        private void OnGetMyClanInfoSuccess()
        {
            // If the view was closed before the reply arrived, nothing is touched.
            if (!gameObject.activeInHierarchy)
                return;

            _clanPoints.text = ((int)Math.Floor(ClanModel.ClanPoints.Value)).ToString();

            _clanRaidsBossesList.InitializeList(ClanModel.ClanBosses);

            _loaderGameObject.SetActive(false);
        }

        /// <summary>
        /// This routes a click by boss state. An in-progress boss shows who is attacking it or
        /// opens the start-mission popup. A boss in any other state is asked to open.
        /// </summary>
        private void ClanRaidsBossesListOnItemClicked(ClanRaidsBossItem clanRaidsBossItem)
        {
            if (clanRaidsBossItem.ClanBossModel.ClanBossModelType == global::Common.Models.Clans.ClanBossModelType.InProgress)
            {
                // An empty attacker id means the boss is in progress but free to attack.
                if (clanRaidsBossItem.ClanBossModel.AttackingCharacterId != ObjectId.Empty)
                {
                    ViewManager.AddView(nameof(BossUnderAttackPopup), new BossUnderAttackPopupVo
                    {
                        PlayerId = clanRaidsBossItem.ClanBossModel.AttackingCharacterId, 
                        BossName = clanRaidsBossItem.BossName
                    });
                }
                else
                {
                    // The popup receives the remaining HP and the total HP from the boss stats, so
                    // it can show progress.
                    ViewManager.AddView(nameof(global::Minonix.Client.Gui.Views.Popup.StartMission.StartMissionPopup), new StartClanRaidBossVo
                    {
                        ClanGameChampion = clanRaidsBossItem.ClanBossModel.ClanBoss,
                        CurrentHp = clanRaidsBossItem.ClanBossModel.CurrentHp,
                        TotalHp = clanRaidsBossItem.ClanBossModel.ClanBoss.StatsInfo.Hp
                    });
                }
            }
            else
            {
                // The loader stays up until OpenClanBossClanSignal (or another boss signal)
                // reaches ClanBossNotificationHandler. The two null callbacks passed below add no
                // success or failure handling here.
                _loaderGameObject.SetActive(true);

                ClanService.OpenClanBoss(
                    clanRaidsBossItem.ClanBossModel.ClanBoss.BaseId,
                    clanRaidsBossItem.ClanBossModel.ClanBoss.CurrentEvolve, null, null);
            }
        }
        
        /// <summary>
        /// This mirrors OnEnable, with the same null checks, so every handler added there is
        /// removed.
        /// </summary>
        private void OnDisable()
        {
            _rulesBtn.OnClick -= RulesBtnOnClickHandler;
            _clanRaidsBossesList.ItemClicked -= ClanRaidsBossesListOnItemClicked;

            if (ClanModel != null)
                ClanModel.ClanPoints.Changed -= ClanPointsOnChanged;

            if (OpenClanBossClanSignal != null)
                OpenClanBossClanSignal.RemoveListener(ClanBossNotificationHandler);

            if (StartClanBossClanSignal != null)
                StartClanBossClanSignal.RemoveListener(ClanBossNotificationHandler);

            if (FinishClanBossClanSignal != null)
                FinishClanBossClanSignal.RemoveListener(ClanBossNotificationHandler);
        }

        private void RulesBtnOnClickHandler()
        {
            ViewManager.AddView("ClanRaidsRulesPopup");
        }
    }
}
