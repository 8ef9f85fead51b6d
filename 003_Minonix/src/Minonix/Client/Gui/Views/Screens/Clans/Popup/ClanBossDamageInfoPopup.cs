/*
 * Builds the per-member damage table for one clan boss. Init shows a loading indicator and asks
 * the clan service to refresh the player's clan. The callback keeps members whose BossGivenDamage
 * has a nonzero entry for Data.BossId, sorts them by damage, highest first, and hands them to the
 * list. The popup closes when the clan is left or disbanded.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens.Clans;
using Minonix.Client.Gui.Views.Screens.Clans.Popup;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens.Clans.Popup
{
    /// <summary>
    /// One row of the damage table, built from a clan member in OnGetMyClan.
    /// </summary>
    public class ClanBossDamageMemberModel
    {
        public string NickName { get; set; }
        public bool IsUser { get; set; }
        public int Damage { get; set; }
    }

    public class ClanBossDamageInfoPopup : HeroesPopup<ClanBossDamageInfoPopupVo>
    {
        [SerializeField]
        private ClanBossDamageInfoList _clanBossDamageInfoList;

        [SerializeField]
        private GameObject _loading;

        #region Variable

        [Inject]
        [UsedImplicitly]
        public IApp App { get; set; }
        
        [Inject]
        [UsedImplicitly]
        public IClanModel ClanModel { get; set; }
        
        [Inject]
        [UsedImplicitly]
        public ClansSingnals.OnDisbandClanSignal OnDisbandClanSignal { get; private set; }
        
        [Inject]
        [UsedImplicitly]
        public ClansSingnals.OnLeaveClanSignal OnLeaveClanSignal { get; private set; }

        [Inject]
        [UsedImplicitly]
        public IClanService ClanService { get; set; }

        #endregion

        #region Behaviour lifecycle

        /// <summary>
        /// Empties the list once the popup is fully hidden, so the next opening starts without old
        /// rows.
        /// </summary>
        protected override void OnHideAnimationComplete()
        {
            _clanBossDamageInfoList.Clear(true);
            base.OnHideAnimationComplete();
        }

        /// <summary>
        /// Listeners are added on enable and removed on disable, so a hidden popup does not react
        /// to clan leave or disband.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            OnDisbandClanSignal.AddListener(OnDisbandClansHandler);
            OnLeaveClanSignal.AddListener(OnLeaveClanSignalListener);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            OnDisbandClanSignal.RemoveListener(OnDisbandClansHandler);
            OnLeaveClanSignal.RemoveListener(OnLeaveClanSignalListener);
        }

        #endregion

        #region Common

        /// <summary>
        /// The loading indicator stays visible until OnGetMyClan has filled the list.
        /// </summary>
        protected override void Init()
        {
            _loading.SetActive(true);
            ClanService.GetMyClan(OnGetMyClan);
        }

        /// <summary>
        /// Reads ClanModel.MyClanMembers after the service callback, so it relies on the model
        /// having been updated by GetMyClan.
        /// </summary>
        private void OnGetMyClan()
        {
            List<ClanBossDamageMemberModel> usersList = new List<ClanBossDamageMemberModel>();
            for (int i = 0; i < ClanModel.MyClanMembers.Count; i++)
            {
                // Members with no damage dictionary are skipped entirely.
                if (ClanModel.MyClanMembers[i].BossGivenDamage != null)
                {
                    int damage = 0;
                    if (ClanModel.MyClanMembers[i].BossGivenDamage.TryGetValue(Data.BossId, out damage))
                    {
                        // Members with a zero entry for this boss are left out, as are members
                        // with no entry at all.
                        if (damage != 0)
                        {
                            usersList.Add(new ClanBossDamageMemberModel()
                                          {
                                                  IsUser = ClanModel.MyClanMembers[i].IsUser,
                                                  NickName = string.IsNullOrEmpty(ClanModel.MyClanMembers[i].Name)
                                                          ? App.DefaultName
                                                          : ClanModel.MyClanMembers[i].Name,
                                                  Damage = damage
                                          });
                        }
                    }
                }
            }

            // The comparison is reversed to give a descending order, e.g. damages 5, 20, 12 become
            // 20, 12, 5. List.Sort is not stable, so members with equal damage may appear in
            // either order.
            usersList.Sort((ClanBossDamageMemberModel m1, ClanBossDamageMemberModel m2) => {
                return m2.Damage.CompareTo(m1.Damage);
            });

            _clanBossDamageInfoList.Init(usersList, Data.BossId);
            _loading.SetActive(false);
        }

        private void OnLeaveClanSignalListener()
        {
            Close();
        }

        private void OnDisbandClansHandler()
        {
            Close();
        }

        #endregion
    }
}
