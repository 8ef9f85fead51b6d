/*
 * HUD energy button. Every frame it shows either the time until the next energy unit or a
 * localized "max" label. It animates the energy count, with a particle burst when the value rises.
 * On click it either reports the missing energy through NoEnergySignal or opens the max-energy
 * info popup. App, ViewManager and the signal are injected, and the count text comes from the
 * HudButton base.
 */
using System;
using Assets.Scripts.Framework.Utils;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources.Signals;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Store;
using Minonix.Common;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Hud
{
    public class EnergyButton : HudButton
    {
        #region Fields

        [JetBrains.Annotations.UsedImplicitlyAttribute, SerializeField]
        private Text _energyMax;

        [JetBrains.Annotations.UsedImplicitlyAttribute, SerializeField]
        private Text _energyRefiller;

        [JetBrains.Annotations.UsedImplicitlyAttribute, SerializeField]
        private ParticleSystem _glowsParticle;

        [JetBrains.Annotations.UsedImplicitlyAttribute, SerializeField]
        private LocalizedTextKey _maxLivesKey;

        #endregion

        [JetBrains.Annotations.UsedImplicitlyAttribute, Inject]
        public IApp App { get; set; }

        [JetBrains.Annotations.UsedImplicitlyAttribute, Inject]
        public IViewManager ViewManager { get; set; }

        [JetBrains.Annotations.UsedImplicitlyAttribute, Inject]
        public NoEnergySignal NotEnoughEnergySignal { get; private set; }

        #region Overrides

        /// <summary>
        /// Runs every frame. Without a refill label the whole update is skipped.
        /// </summary>
        public void Update()
        {
            if (_energyRefiller == null)
            {
                return;
            }

            if (!App.UserInfo.IsMaxEnergy)
            {
                // Rounded up to whole seconds; for example 12.3 seconds remaining is shown as 13
                // seconds.
                var timeReminingSeconds = Mathf.Ceil(EnergyRefiller.Instance.UnitRemainingTime);
                _energyRefiller.text = SymbolUtil.FloatToTime(timeReminingSeconds);
            }
            else
            {
                // Falls back to the raw key text when the language manager returns null or empty
                // for it.
                var localizedText = SmartLocalization.LanguageManager.Instance.GetTextValue(_maxLivesKey.ToString());
                _energyRefiller.text = !string.IsNullOrEmpty(localizedText) ? localizedText : _maxLivesKey.ToString();
            }
        }

        #endregion

        #region Public Methods

        public void SetMaxEnergy(int value, bool animated = true)
        {
            Ext.SetValueExt(_energyMax, value, animated);
        }

        public void Animate(int value, bool animated = true)
        {
            // The particles play only when the new value is higher than the number currently
            // shown. int.Parse throws if the count text is not a plain integer.
            if (int.Parse(_count.text) < value && _glowsParticle != null)
            {
                _glowsParticle.Play();
            }

            SetValueTo(value, animated);
        }

        #endregion

        #region Overrides


        /// <summary>
        /// Refilling is only offered while energy is below the maximum. At the maximum an info
        /// popup is shown instead.
        /// </summary>
        protected override void ClickHandler()
        {
            if (!App.UserInfo.IsMaxEnergy)
            {
                // Amount is the energy still missing; for example, a maximum of 30 with 12 current
                // gives 18.
                NotEnoughEnergySignal.Dispatch(
                    new NotEnoughEnergyData()
                    {
                        OutOfResourcesType = OutOfResourcesType.Energy,
                        Amount = App.UserInfo.MaxEnergy.Value - App.UserInfo.Energy.Value
                    });
            }
            else
            {
                // Opens the view named "InfoPopup" with the MaxEnergy info type.
                ViewManager.SetView("InfoPopup", new Popup.PopupVO.InfoVO() {Type = InfoPopupStatics.MaxEnergy});
            }
        }

        #endregion
    }
}
