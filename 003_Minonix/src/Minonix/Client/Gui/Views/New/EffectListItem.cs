/*
 * Fills one scroll-list row describing a battle effect. Init first colors the text by whether
 * Helpers.IsPositive judges the effect type positive. It then builds a localization key from the
 * effect type, adding the amount as a value for amount-based types, or builds a skill-based key
 * for the two add-skill types. Any other type only logs an error and keeps the previous text,
 * though the color has already changed.
 */
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Effects.Domain;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.New
{
    public class EffectListItem : BaseScrollViewItem
    {
        [SerializeField, UsedImplicitly]
        private LocalizedText _effectText = default(LocalizedText);

        [SerializeField, UsedImplicitly]
        private Color _positiveEffectTextColor = default(Color);

        [SerializeField, UsedImplicitly]
        private Color _negativeEffectTextColor = default(Color);
        
        public void Init(Effect effect)
        {
            // The color is set before the switch, so it applies to every effect type, including
            // ones that fall to the default case.
            _effectText.TextObject.color = Helpers.IsPositive(effect.EffectType) ? _positiveEffectTextColor : _negativeEffectTextColor;

            switch (effect.EffectType)
            {
                case EffectType.ExtraHpAmount:
                case EffectType.DebuffHpAmount:
                case EffectType.ExtraAtkAmount:
                case EffectType.BuffHpAmount:
                case EffectType.BuffAtkAmount:
                    string strAmount = effect.Amount.ToString();

                    // Example: an Amount of 15 with AmountValue Percents gives "15%", and any
                    // other AmountValue leaves "15".
                    if(effect.AmountValue == AmountValueType.Percents)
                        strAmount += "%";

                    // The key is the enum name plus a suffix, e.g. "ExtraHpAmount_EffectDesc", and
                    // the amount string fills the localized text's value slot.
                    _effectText.UpdateValue(string.Format("{0}_EffectDesc", effect.EffectType), strAmount);
                    break;

                case EffectType.Stone:
                case EffectType.Sting:
                case EffectType.Block:
                    // These types have no amount, so only the key is passed.
                    _effectText.UpdateValue(string.Format("{0}_EffectDesc", effect.EffectType));
                    break;

                case EffectType.DoDamageAddSkill:
                case EffectType.GetDamageAddSkill:
                    // The direct cast requires effects of these two types to be AddSkillEffect
                    // instances; any other class throws InvalidCastException here.
                    int skill = ((AddSkillEffect)effect).SkillId;
                    _effectText.UpdateValue(string.Format("skill_{0}_desc", skill));
                    break;
				default:
					LogService.Error(this, LogType.Ui, "unhandled effect type: {0}", effect.EffectType);
					break;
            }
        }
    }
}
