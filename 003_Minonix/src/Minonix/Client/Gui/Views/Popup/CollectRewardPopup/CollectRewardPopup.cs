/*
 * Reward popup that hooks its confirm button on Initialize, loads a fixed journey-complete texture
 * into its renderer's material, and hands the value object on as a CollectRewardVO. Confirming
 * unhooks the handler and closes the popup, and Close unhooks it too, so the handler is gone
 * whichever way the popup closes.
 */
using Minonix.Client.Common;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Core;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine;
using Minonix.Client.SmartLocalizationHelpers;

namespace Minonix.Client.Gui.Views.Popup.CollectRewardPopup
{
    public class CollectRewardPopup : BasePopup
    {
        /// <summary>
        /// Carries an int goal id and a string id to CollectRewardMediator, which subscribes to it.
        /// </summary>
        internal Signal<int, string> CollectRewardSignal = new Signal<int, string>();

        [Inject, UsedImplicitly]
        public IApp App { get; [UsedImplicitly] set; }

        [Inject, UsedImplicitly]
        public ISettings Settings { get; [UsedImplicitly] set; }

        [SerializeField]
        private LocalizedText _titleText;
        [SerializeField]
        private LocalizedText _descriptionText;
        [SerializeField]
        private tk2dUIItem _confirmButton;
        [SerializeField]
        private Renderer _image;

        private int _id;
        private string _eventInstanceId;

        public override void Initialize()
        {
            base.Initialize();
            Init();
            _image.material.mainTexture = HeroesAssetManager.Instance.GetAsset<Texture2D>("DefaultResources/journey_complete.png");
            // The as cast yields null when the value object is not a CollectRewardVO.
            SetData(ValueObject as CollectRewardVO);
        }

        private void SetData(CollectRewardVO rewardVo)
        {

        }

        private void Init()
        {
            _confirmButton.OnClick += CollectButtonClickHandler;
        }

        private void CollectButtonClickHandler()
        {
            _confirmButton.OnClick -= CollectButtonClickHandler;
            if (ValueObject.IsDebug)
            {
                Close();
                return;
            }
            Close();
        }

        private void CheckEvent()
        {
        }

        public override void Close()
        {
            // Removing a delegate that is not attached does nothing, so this second removal after
            // a click has no effect.
            _confirmButton.OnClick -= CollectButtonClickHandler;
            base.Close();
        }
    }
}
