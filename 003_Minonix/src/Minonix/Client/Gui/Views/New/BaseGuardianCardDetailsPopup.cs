/*
 * Base for popups that show a guardian card's details. Init copies a GuardianDetailsData view
 * model onto the embedded GuardianCardView and onto the revive, critical-hit and skill-description
 * texts. Initialize runs the base setup and then passes the current ViewModel to Show. Subclasses
 * only supply TurnButtons, which is switched on once the appear animation completes and off when
 * the popup closes. Closing also runs the view model's optional OnCloseAction.
 */
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Notifications.NewsNotification;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
    public abstract class
        BaseGuardianCardDetailsPopup : CardDetailsPopup<GuardianDetailsData>
    {
        [UsedImplicitly]
        [SerializeField]
        private GuardianCardView _cardView;

        [UsedImplicitly]
        [SerializeField]
        private Text _reviveText;

        [UsedImplicitly]
        [SerializeField]
        private Text _criticalHitText;

        [UsedImplicitly]
        [SerializeField]
        private LocalizedText _skillDescriptionText;

        /// <summary>
        /// Subclasses enable (true) or disable (false) their buttons here. It is called with true
        /// only from AppearComplete, after the base appear has finished, and with false from Close.
        /// </summary>
        protected abstract void TurnButtons(bool turner);

        public GuardianCardView CardView
        {
            get { return _cardView; }
        }
        
        protected GameUnit GameUnit { get; set; }

        public override void Initialize()
        {
            base.Initialize();
            Show(ViewModel);
        }

        public override void AppearComplete()
        {
            base.AppearComplete();
            TurnButtons(true);
        }

        public override void Close()
        {
            base.Close();
            TurnButtons(false);
            
            // ValueObject is cast with as, so a missing or differently typed object yields null
            // and the close callback is skipped instead of throwing.
            var valueObject = ValueObject as GuardianDetailsData;

            if (valueObject != null && valueObject.OnCloseAction != null)
                valueObject.OnCloseAction();
        }

        protected override void Init(GuardianDetailsData viewModel)
        {
            GameUnit = viewModel.GameUnit;

            if (_middlePartTransform != null)
            {
                _middlePartTransform.gameObject.SetActive(true);
            }

            // Unless the view model asks to keep the 'new' flag, opening the details removes this
            // guardian's identifier from the new-card cache for the guardians subscriber type.
            if (!viewModel.SaveFlagNew)
            {
                NewCardsPublisher.Instance.RemoveCardIdFromCache(viewModel.GameUnit.Identifier.ToString(),
                    SubscriberType.GuardiansType);
            }

            _cardView.Init(viewModel.GameUnit);
            // The card inside the popup is display-only, so dragging is turned off after Init has
            // filled it.
            _cardView.IsDraggable = false;
            _reviveText.text = viewModel.GameUnit.Rvv.ToString();
            // The value is shown with a percent sign, e.g. a CriticalHit of 15 is displayed as
            // "15%".
            _criticalHitText.text = viewModel.GameUnit.CurrentEvolve.CriticalHit + "%";
            // The localization key is built from the skill id, e.g. InfoSkillId 7 gives
            // "skill_7_desc".
            _skillDescriptionText.UpdateValue("skill_" + viewModel.GameUnit.InfoSkillId + "_desc");
        }

        public override void Appear()
        {
            // The bottom part is offset by 2 on Y only when a middle part exists and the evolve
            // cannot be upgraded; otherwise the offset is zero.
            BottomPartDiff = new Vector3(0f,
                _middlePartTransform != null && !ViewModel.IsCanUpgradeEvolve ? 2 : 0, 0f);
            
            base.Appear();
        }
    }
}
