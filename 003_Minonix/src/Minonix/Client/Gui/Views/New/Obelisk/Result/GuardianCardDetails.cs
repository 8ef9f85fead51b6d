/*
 * A details popup for a guardian card. Init sets the animation color, fills a card view that
 * cannot be dragged, and shows the revive value, the critical hit percentage and the skill
 * description. When the model carries dust, it also prepares the reward element. AppearComplete
 * then shows that reward and the skill animation and hides the bottom part. OnDisable turns the
 * skill animation off again.
 */
using Minonix.Client.Core;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Elements;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using Motor.Protocol.Messages;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New.Obelisk.Result
{
    public class GuardianCardDetails : CardDetails<GuardianDetailsData>
    {
        public GuardianCardView CardView { get { return _cardView; } }

        [SerializeField][UsedImplicitly]
        private GuardianCardView _cardView;
		[SerializeField][UsedImplicitly]
        private Text _reviveText;
        [SerializeField][UsedImplicitly]
        private Text _criticalHitText;

        [SerializeField]
        [UsedImplicitly]
        private LocalizedText _skillDescriptionText;

        [SerializeField][UsedImplicitly]
        private CardRewardElement _cardRewardElement;
        [SerializeField][UsedImplicitly]
        private GameObject _skillPartAnimation;

        public override void AppearComplete()
        {
            base.AppearComplete();
            var data = ValueObject as GuardianDetailsData;
            // Nothing more is shown when the value object is missing or carries no dust.
            if (data == null || data.Dust <= 0)
                return;

            _cardRewardElement.Show();
            _skillPartAnimation.SetActive(true);
            _bottomPartTransform.gameObject.SetActive(false);
        }

        public override void Initialize()
        {
            base.Initialize();
            Show((GuardianDetailsData)ValueObject);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _skillPartAnimation.SetActive(false);
        }

		protected override void Init(GuardianDetailsData unit)
        {
			SelctAnimColor(unit.GameUnit.Color);
            _cardView.Init(unit.GameUnit);
            _cardView.IsDraggable = false;
            _reviveText.text = unit.GameUnit.Rvv.ToString();
            // Appends a percent sign; for example, 15 is shown as "15%".
            _criticalHitText.text = unit.GameUnit.CurrentEvolve.CriticalHit + "%";
            var skillId = unit.GameUnit.InfoSkillId;
            // The key is built from the skill id, as "skill_<id>_desc".
            _skillDescriptionText.UpdateValue("skill_" + skillId + "_desc");

            // Without dust, the reward element is left as it is.
            if (unit.Dust <= 0)
                return;

            _cardRewardElement.ShowBackTime = 0.3f;
            _cardRewardElement.InitDust(unit.Dust);
        }

    }
}
