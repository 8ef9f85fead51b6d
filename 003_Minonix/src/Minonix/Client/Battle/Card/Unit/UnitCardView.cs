using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Battle.Card.Unit
{
    /// <summary>
    /// Hand card of a guardian: attack, health and the description of its first skill, which is
    /// hidden while the card is dragged.
    /// </summary>
    public class UnitCardView : BaseCardView
    {
        [SerializeField]
        private Text _attack;

        [SerializeField]
        private Text _hp;

        [SerializeField]
        private Text _skillDescription;

        [SerializeField]
        private GameObject _skillDescriptionRoot;

        /// <summary>
        /// Names and sprites are picked like those of the battle log guardian card, e.g. identifier
        /// 12 at evolve 2 is named by "guardian_12_2_name".
        /// </summary>
        public override void Init(GameCard card, IPlayerController player)
        {
            var unit = card.Unit;
            SetRaritySettings(unit.RarityType);

            char manaType = card.Color.ToString().ToLower()[0];
            SetOrnamentSprite("guard_ornament_" + manaType);
            SetManaSprite(manaType);

            SetName(LanguageManager.Instance.GetTextValueOrKeyname("guardian_" + unit.Identifier + "_" + unit.EvolveIndex + "_name"));
            _attack.text = unit.Atk.ToString();
            _hp.text = unit.Hp.ToString();

            bool hasSkill = unit.CurrentEvolve.Skills != null && unit.CurrentEvolve.Skills.Count > 0;
            _skillDescription.text = hasSkill ? LanguageManager.Instance.GetTextValueOrKeyname("skill_" + unit.InfoSkillId + "_desc") : string.Empty;
            SetSkillDescVisibility(hasSkill);

            base.Init(card, player);
        }

        public void SetSkillDescVisibility(bool enable)
        {
            _skillDescriptionRoot.SetActive(enable && _skillDescription.text.Length > 0);
        }

        protected override void SetRaritySettings(string rarityType)
        {
            _cardLeft.SetSprite("guard_" + rarityType);
            _cardRight.SetSprite("guard_" + rarityType);
        }
    }
}
