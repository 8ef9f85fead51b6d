/*
 * Mailbox popup view and its value object. The view exposes its list, Claim All button, reward bag
 * and centre point to the mediator, and turns its invite and send-gift clicks into signals. Init
 * dispatches OnInit before hooking the buttons, which makes the mediator load the mail. OnDisable
 * unhooks the buttons.
 */
using Minonix.Client.Gui.Core.tk2d;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.ChestReward;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.MailBox
{
    /// <summary>
    /// When IsDebug is set, the mediator uses local sample mail and skips most service calls.
    /// </summary>
    public class MailBoxPopupVo : IValueObject
    {
        public string Name { get; set; }
        public bool IsDebug { get; set; }
    }

    public class MailBoxPopup : HeroesPopup<MailBoxPopupVo>
    {
        [SerializeField] private tk2dUIItem _inviteBtn;
        [SerializeField] private DisableableButton _claimAllBtn;
        [SerializeField] private tk2dUIItem _sendGiftBtn;
        [SerializeField] private MailBoxList _mailBoxList;
        [SerializeField] private Transform _centerTransform;
        [SerializeField] private BagGiftView _bagGift;

        public BagGiftView BagGift
        {
            get { return _bagGift; }
        }

        public Transform CenterTransform
        {
            get { return _centerTransform; }
        }

        public MailBoxList MailBoxList
        {
            get { return _mailBoxList; }
        }

        /// <summary>
        /// The mediator subscribes to this button's UiItem click itself, so the view defines no
        /// signal for it.
        /// </summary>
        internal DisableableButton ClaimAllBtn
        {
            get { return _claimAllBtn; }
        }

        /// <summary>
        /// Each signal is dispatched only from this class and listened to by the mediator.
        /// </summary>
        internal Signal OnInit = new Signal();
        internal Signal InviteClickSignal = new Signal();
        internal Signal SendGiftSignal = new Signal();
        
        protected override void Init()
        {
            // OnInit is dispatched before the button handlers are attached.
            Enable();
        }

        protected override void OnDisable()
        {
            _inviteBtn.OnClick -= InviteBtnOnClick;
            _sendGiftBtn.OnClick -= SendGiftBtnClick;
            base.OnDisable();
        }

        private void Enable()
        {
            OnInit.Dispatch();
            
            _inviteBtn.OnClick += InviteBtnOnClick;
            _sendGiftBtn.OnClick += SendGiftBtnClick;
        }

        private void SendGiftBtnClick()
        {
            SendGiftSignal.Dispatch();
        }

        private void InviteBtnOnClick()
        {
            InviteClickSignal.Dispatch();
        }
    }
}
