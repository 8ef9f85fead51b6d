/*
 * Fills a view with a skill's icon, a countdown of turns until it applies and its localized
 * description, and shows or hides the view's game object.
 */
using JetBrains.Annotations;
using Motor.Model;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Battle.Unit.Boss.SkillCooldownCounter
{
    public class SkillInfoView : MonoBehaviour
    {
        [SerializeField, UsedImplicitly] private tk2dBaseSprite _icon;
        [SerializeField, UsedImplicitly] private LocalizedText _countdownText;
        [SerializeField, UsedImplicitly] private LocalizedText _skillInfoText;

        public void Init(Skill skill, int remainingTurns)
        {
            // An empty icon id only logs a warning, so the sprite keeps whatever it already
            // showed.
            if (!string.IsNullOrEmpty(skill.IconId))
            {
                _icon.SetSprite(skill.IconId);
            }
            else
            {
                Debug.LogWarning("[SkillInfoView] skill.IconId is empty for skill " + skill.Id);
            }
            // Zero or negative turns both show the next-turn text; 3 passes 3 into the X-turns
            // key.
            if (remainingTurns <= 0)
            {
                _countdownText.UpdateValue("Boss_SkillCooldownCounter_ApplyOnNextTurn");
            }
            else
            {
                _countdownText.UpdateValue("Boss_SkillCooldownCounter_ApplyInXTurns", remainingTurns);
            }
            // The description key is built from the id, so id 7 gives skill_7_desc.
            _skillInfoText.UpdateValue("skill_" + skill.Id + "_desc");
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
