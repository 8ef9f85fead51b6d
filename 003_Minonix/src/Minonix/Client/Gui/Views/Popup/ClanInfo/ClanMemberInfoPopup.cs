/*
 * Shows one clan member and offers the viewing user promote, demote and kick buttons according to
 * both users' ranks. Each button first opens a YesNoPopup that is given the shared
 * _closePopupSignal. A Yes answer calls ClanService. The server's answer returns through kick and
 * promote signals, which close the confirmation and then close or refresh this popup. _clanRights
 * carries the target rank from the click to the result handler. The kick button is checked again
 * whenever a clan boss fight starts.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.YesNo;
using Minonix.Client.Gui.Views.Screens.Clans.ClanInfo;
using static Minonix.Client.Gui.Views.Screens.Clans.ClansSingnals;
using Minonix.Client.Scripts.Core.Services;
using JetBrains.Annotations;
using Motor.Model.Extensions;
using Motor.Shared.Enums;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using UnityEngine;
using Minonix.Client.Common.Models;

namespace Minonix.Client.Gui.Views.Popup.ClanInfo
{
    public class ClanMemberInfoPopup : HeroesPopup<ClanInfoPopupVo>
    {
        [Inject]
        public IViewManager ViewManager { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public IClanService ClanService { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public IApp App { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public IClanModel ClanModel { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public OnKickClanMemberSignal OnKickClanMemberSignal { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public OnPromoteClanMemberSignal OnPromoteClanMemberSignal { [UsedImplicitly] get; [UsedImplicitly] set; }
        [Inject]
        public StartClanBossClanSignal StartClanBossClanSignal { [UsedImplicitly] get; [UsedImplicitly] set; }

        [SerializeField]
        private ClanInfoMemberItem _clanInfoMemberItem;

        [SerializeField]
        private tk2dUIItem _promoteBtn;

        [SerializeField]
        private tk2dUIItem _demoteBtn;

        [SerializeField]
        private tk2dUIItem _kickBtn;

        /// <summary>
        /// Target rank picked by the last promote or demote click; both service calls and
        /// OnPromoteClanMemberListener read it, so it must be set before the confirmation opens.
        /// </summary>
        private ClanRights _clanRights;

        /// <summary>
        /// Passed to every YesNoPopup so this popup can close the confirmation it opened;
        /// dispatched on No and on each server result.
        /// </summary>
        private Signal _closePopupSignal = new Signal();

        /// <summary>
        /// Also re-run after a successful non-leader promotion so the buttons match the member's
        /// new rank.
        /// </summary>
        protected override void Init()
        {
            _clanInfoMemberItem.Initialize(Data.ClanMemberModel);
            // Button rules: a leader may promote anyone who is not leader and demote only
            // officers; an officer may promote only members; a member gets neither. A rights value
            // outside these three leaves both buttons as they were.
            switch (App.UserInfo.ClanMemberInfo.Rights)
            {
                case ClanRights.Leader:
                    _promoteBtn.gameObject.SetActive(Data.ClanMemberModel.Rights != ClanRights.Leader);
                    _demoteBtn.gameObject.SetActive(Data.ClanMemberModel.Rights == ClanRights.Officer);
                    break;

                case ClanRights.Officer:
                    _promoteBtn.gameObject.SetActive(Data.ClanMemberModel.Rights == ClanRights.Member);
                    _demoteBtn.gameObject.SetActive(false);
                    break;

                case ClanRights.Member:
                    _promoteBtn.gameObject.SetActive(false);
                    _demoteBtn.gameObject.SetActive(false);
                    break;
            }
            CheckKickBtn();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _promoteBtn.OnClick += PromoteBtnOnClickHandler;
            _demoteBtn.OnClick += DemoteBtnOnClickHandler;
            _kickBtn.OnClick += KickBtnOnClickHandler;
            OnKickClanMemberSignal.AddListener(OnKickClanMemberListener);
            OnPromoteClanMemberSignal.AddListener(OnPromoteClanMemberListener);
            StartClanBossClanSignal.AddListener(StartClanBossClanSignalListener);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _promoteBtn.OnClick -= PromoteBtnOnClickHandler;
            _demoteBtn.OnClick -= DemoteBtnOnClickHandler;
            _kickBtn.OnClick -= KickBtnOnClickHandler;
            OnKickClanMemberSignal.RemoveListener(OnKickClanMemberListener);
            OnPromoteClanMemberSignal.RemoveListener(OnPromoteClanMemberListener);
            StartClanBossClanSignal.RemoveListener(StartClanBossClanSignalListener);
        }

        /// <summary>
        /// Starting a boss fight can change which character is attacking, which decides whether the
        /// kick button is shown.
        /// </summary>
        private void StartClanBossClanSignalListener(int bossId)
        {
            CheckKickBtn();
        }

        private void CheckKickBtn()
        {
            // Kick is offered only when the viewer's rank may kick the target's rank and the
            // target is not the character attacking the active clan boss.
            var showKickButton = App.UserInfo.ClanMemberInfo.Rights.CanKick(Data.ClanMemberModel.Rights) && ClanModel.ActiveClanBossInfo.AttackingCharacterId != Data.ClanMemberModel.CharacterId;
            _kickBtn.gameObject.SetActive(showKickButton);
        }

        private void KickBtnOnClickHandler()
        {
            ViewManager.AddViewToCurrent("YesNoPopup", new YesNoPopupVo
            {
                YesNoPopupType = YesNoPopupType.DeletePlayerFromClan,
                OnYesAction = DeleteFromClanAction,
                OnNoAction = NoClickAction,
                ClosePopupSignal = _closePopupSignal,
                PlayerName = Data.ClanMemberModel.Name
            });
        }

        private void DemoteBtnOnClickHandler()
        {
            // Demotion always goes straight to Member; only officers can reach this button.
            _clanRights = ClanRights.Member;
            ViewManager.AddViewToCurrent("YesNoPopup", new YesNoPopupVo
            {
                YesNoPopupType = YesNoPopupType.DemoteClanMember,
                OnYesAction = DemoteAction,
                OnNoAction = NoClickAction,
                ClosePopupSignal = _closePopupSignal,
                PlayerName = Data.ClanMemberModel.Name
            });
        }

        private void PromoteBtnOnClickHandler()
        {
            // A member moves up to Officer, and any other rank moves up to Leader. For example, a
            // leader promoting an officer gets the ChangeClanLeader confirmation.
            _clanRights = Data.ClanMemberModel.Rights == ClanRights.Member ? ClanRights.Officer : ClanRights.Leader;
            if (_clanRights == ClanRights.Leader)
            {
                // DemoteAction and PromoteAction both send PromoteClanMember with the stored
                // _clanRights, so the rank sent here is Leader whichever action is wired.
                ViewManager.AddViewToCurrent("YesNoPopup", new YesNoPopupVo
                {
                    YesNoPopupType = YesNoPopupType.ChangeClanLeader,
                    OnYesAction = DemoteAction,
                    OnNoAction = NoClickAction,
                    ClosePopupSignal = _closePopupSignal,
                    PlayerName = Data.ClanMemberModel.Name
                });
            }
            else
            {
                ViewManager.AddViewToCurrent("YesNoPopup", new YesNoPopupVo
                {
                    YesNoPopupType = YesNoPopupType.PromoteClanMember,
                    OnYesAction = PromoteAction,
                    OnNoAction = NoClickAction,
                    ClosePopupSignal = _closePopupSignal,
                    PlayerName = Data.ClanMemberModel.Name
                });
            }
        }

        private void DeleteFromClanAction()
        {
            ClanService.KickClanMember(Data.ClanMemberModel.CharacterId);
        }

        private void DemoteAction()
        {
            ClanService.PromoteClanMember(Data.ClanMemberModel.CharacterId, _clanRights);
        }

        private void PromoteAction()
        {
            ClanService.PromoteClanMember(Data.ClanMemberModel.CharacterId, _clanRights);
        }

        /// <summary>
        /// Any kick result closes both the confirmation and this popup; isUser is not consulted.
        /// </summary>
        private void OnKickClanMemberListener(bool isUser)
        {
            _closePopupSignal.Dispatch();
            Close();
        }

        /// <summary>
        /// Writes the new rank into the shared model and redraws the row. A leader transfer closes
        /// the popup. Any other promotion reruns Init; for example, a member just made Officer now
        /// shows the demote button to a leader.
        /// </summary>
        private void OnPromoteClanMemberListener()
        {
            _closePopupSignal.Dispatch();
            Data.ClanMemberModel.Rights = _clanRights;
            _clanInfoMemberItem.Initialize(Data.ClanMemberModel);
            if (_clanRights == ClanRights.Leader)
            {
                Close();
            }
            else
            {
                Init();
            }
        }

        /// <summary>
        /// Closes only the confirmation; _clanRights keeps the value set by the click.
        /// </summary>
        private void NoClickAction()
        {
            _closePopupSignal.Dispatch();
        }
    }
}
