/*
 * Confirmation popup for clan actions. Init picks the header, description and button labels by
 * YesNoPopupType, adding the player's name where the keys take it. It also listens on the caller's
 * ClosePopupSignal, so the caller can close the popup. Yes and No clicks run the matching action
 * from YesNoPopupVo but do not call Close themselves; closing is left to those actions or to
 * ClosePopupSignal. Button handlers are attached on enable and removed on disable or after the
 * first click.
 */
using System;
using strange.extensions.signal.impl;

namespace Minonix.Client.Gui.Views.Popup.YesNo
{
    public class YesNoPopup : HeroesPopup<YesNoPopupVo>
    {
        [UnityEngine.SerializeField]
        private SmartLocalization.Editor.LocalizedText _headerText;
        [UnityEngine.SerializeField]
        private SmartLocalization.Editor.LocalizedText _descriptionText;
        [UnityEngine.SerializeField]
        private SmartLocalization.Editor.LocalizedText _noBtnText;
        [UnityEngine.SerializeField]
        private SmartLocalization.Editor.LocalizedText _yesBtnText;
        [UnityEngine.SerializeField]
        private tk2dUIItem _noBtn;
        [UnityEngine.SerializeField]
        private tk2dUIItem _yesBtn;

        /// <summary>
        /// Removes the listener added in Init, so a later dispatch of ClosePopupSignal does not
        /// close this popup again.
        /// </summary>
        public override void Close()
        {
            Data.ClosePopupSignal.RemoveListener(Close);
            base.Close();
        }

        /// <summary>
        /// Data.ClosePopupSignal must be set, since a listener is added to it unconditionally.
        /// Types not listed in the switch leave all texts unchanged.
        /// </summary>
        protected override void Init()
        {
            switch (Data.YesNoPopupType)
            {
                case YesNoPopupType.DeletePlayerFromClan:
                    _headerText.UpdateValue(LocalizedTextKey.DeleteFromClanTitle, Data.PlayerName);
                    _descriptionText.UpdateValue(LocalizedTextKey.DeleteFromClanDesc, Data.PlayerName);
                    _noBtnText.UpdateValue(LocalizedTextKey.NoBtn);
                    _yesBtnText.UpdateValue(LocalizedTextKey.YesBtn);
                    break;
                case YesNoPopupType.ChangeClanLeader:
                    _headerText.UpdateValue(LocalizedTextKey.ChangeClanLeaderTitle);
                    _descriptionText.UpdateValue(LocalizedTextKey.ChangeClanLeaderDesc, Data.PlayerName);
                    _noBtnText.UpdateValue(LocalizedTextKey.NoBtn);
                    _yesBtnText.UpdateValue(LocalizedTextKey.YesBtn);
                    break;
                case YesNoPopupType.PromoteClanMember:
                    _headerText.UpdateValue(LocalizedTextKey.PromotePlayerTitle, Data.PlayerName);
                    _descriptionText.UpdateValue(LocalizedTextKey.PromotePlayerDesc, Data.PlayerName);
                    _noBtnText.UpdateValue(LocalizedTextKey.NoBtn);
                    _yesBtnText.UpdateValue(LocalizedTextKey.YesBtn);
                    break;
                case YesNoPopupType.DemoteClanMember:
                    _headerText.UpdateValue(LocalizedTextKey.DemotePlayerTitle, Data.PlayerName);
                    _descriptionText.UpdateValue(LocalizedTextKey.DemotePlayerDesc, Data.PlayerName);
                    _noBtnText.UpdateValue(LocalizedTextKey.NoBtn);
                    _yesBtnText.UpdateValue(LocalizedTextKey.YesBtn);
                    break;
                // Here the No button shows the leave label and the Yes button the stay label, so
                // OnNoAction is the action that runs under the leave caption.
                case YesNoPopupType.LeaveClan:
                    _headerText.UpdateValue(LocalizedTextKey.LeaveClanTitle);
                    _descriptionText.UpdateValue(LocalizedTextKey.LeaveClanDesc);
                    _noBtnText.UpdateValue(LocalizedTextKey.LeaveClanLeaveBtn);
                    _yesBtnText.UpdateValue(LocalizedTextKey.LeaveClanStayBtn);
                    break;
            }
            Data.ClosePopupSignal.AddListener(Close);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _noBtn.OnClick += NoBtnOnClickHandler;
            _yesBtn.OnClick += YesBtnOnClickHandler;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _noBtn.OnClick -= NoBtnOnClickHandler;
            _yesBtn.OnClick -= YesBtnOnClickHandler;
        }

        /// <summary>
        /// Both buttons are unsubscribed first, so only the first click on either one acts; they
        /// are attached again only on the next enable.
        /// </summary>
        private void YesBtnOnClickHandler()
        {
            _noBtn.OnClick -= NoBtnOnClickHandler;
            _yesBtn.OnClick -= YesBtnOnClickHandler;
            if (Data.OnYesAction != null)
            {
                Data.OnYesAction();
            }
        }

        private void NoBtnOnClickHandler()
        {
            _noBtn.OnClick -= NoBtnOnClickHandler;
            _yesBtn.OnClick -= YesBtnOnClickHandler;
            if (Data.OnNoAction != null)
            {
                Data.OnNoAction();
            }
        }
    }

    /// <summary>
    /// Data for YesNoPopup: OnYesAction and OnNoAction may be null, but ClosePopupSignal must not
    /// be.
    /// </summary>
    public class YesNoPopupVo : Minonix.Client.Gui.Services.IValueObject
    {
        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public string PlayerName { get; set; }
        public YesNoPopupType YesNoPopupType { get; set; }
        public Action OnNoAction { get; set; }
        public Action OnYesAction { get; set; }
        public Signal ClosePopupSignal { get; set; }
    }
}
