/*
 * Battle-time details popup for a guardian card, driven by the GuardianDetailsData held by the
 * HeroesPopup base. Init first shifts the appear and hide animation points by the app's battle
 * offset. It then fills the card view, attack, skill description, revive and critical texts, and
 * passes the unit's effects to the EffectsList. Close runs the base close, then the data's
 * optional close callback.
 */
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
	public class GuardianBattleCardDetailsPopup : HeroesPopup<GuardianDetailsData>
	{
		[SerializeField, UsedImplicitly]
        private GuardianCardView _guardianCardView = default(GuardianCardView);
        
		[SerializeField, UsedImplicitly]
        private EffectsList _effectsList = default(EffectsList);
        
		[SerializeField, UsedImplicitly]
        private LocalizedText _skillDescription = default(LocalizedText);
        
		[SerializeField, UsedImplicitly]
        private Text _criticalText = default(Text);
        
		[SerializeField, UsedImplicitly]
        private Text _reviveText = default(Text);

        /// <summary>
        /// Keeps the battle shift to one application per popup instance; without it each Init would
        /// move the animation points down again by BattleShift.y.
        /// </summary>
        private bool _isInitStartPosition = false;

        [Inject]
        public IApp App { get; set; }

        public override void Close()
        {
            base.Close();

	        if(Data.OnCloseAction != null)
				Data.OnCloseAction();
        }

		protected override void Init()
        {
            AlignPositionToBattlefield();
            _guardianCardView.Init(Data.UnitModel.GameUnit);
            _guardianCardView.SetHp(Data.UnitModel.CurrentHp);
            // A negative current attack is shown as 0.
            _guardianCardView.SetAtk(Data.UnitModel.CurrentAtk < 0 ? 0 : Data.UnitModel.CurrentAtk);
            // Only the first native skill is described; a null or empty list leaves the previous
            // description.
            if(Data.UnitModel.NativeSkills != null && Data.UnitModel.NativeSkills.Count > 0)
				_skillDescription.UpdateValue("skill_" + Data.UnitModel.NativeSkills[0].Id + "_desc");
            
			// A negative Rvv shows "0"; otherwise its number is shown as is, e.g. 2 gives "2".
			_reviveText.text = Data.UnitModel.GameUnit.Rvv < 0 ? "0" : Data.UnitModel.GameUnit.Rvv.ToString();
            
			int crit = Data.UnitModel.GameUnit.CurrentEvolve.CriticalHit;
			// Example: CriticalHit 25 shows "25%", while -5 shows "0" with no percent sign.
			_criticalText.text = crit < 0 ? "0" : crit + "%";

            _effectsList.Init(Data.UnitEffects);
        }

        private void AlignPositionToBattlefield()
        {
            if (_isInitStartPosition == false)
            {
                _isInitStartPosition = true;
                // param is read once before either transition changes, so both points come from
                // the original appear target.
                var param = _appearAnimator.Transitions[0].PositionTo;
                // Example: PositionTo (0, 3) with BattleShift.y 1 becomes (0, 2), and the hide
                // transition starts from that same point.
                _appearAnimator.Transitions[0].PositionTo = new Vector2(param.x, param.y - App.BattleShift.y);
                _hideAnimator.Transitions[0].PositioFrom = new Vector2(param.x, param.y - App.BattleShift.y);
            }
        }
	}
}
