/*
 * Holds the Inspector-assigned references a guardian card needs beyond the shared card settings:
 * attack, HP and level texts, the level background sprite, and the skill description text with its
 * background. Each one is exposed through a read-only getter.
 */
using System;
using JetBrains.Annotations;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Battle.BattleLog.Events.Views.Cards
{
    /// <summary>
    /// [Serializable] lets Unity store this as a nested block inside the owning component. The
    /// references are set in the Inspector and nothing here assigns them, so each may be null.
    /// </summary>
    [Serializable]
    public class GuardianCardSettings
    {
        [SerializeField, UsedImplicitly]
        private Text _attack;

        [SerializeField, UsedImplicitly]
        private Text _hp;

        /// <summary>
        /// GuardianCardView picks this sprite's frame by rarity, using "ev_" plus the rarity type.
        /// </summary>
        [SerializeField, UsedImplicitly]
        private tk2dBaseSprite _levelBg;

        [SerializeField, UsedImplicitly]
        private Text _level;

        [SerializeField, UsedImplicitly]
        private LocalizedText _skillDescription;

        [SerializeField, UsedImplicitly]
        private tk2dBaseSprite _skillDescriptionBg;

        public Text Attack
        {
            get { return _attack; }
        }

        public Text Hp
        {
            get { return _hp; }
        }

        public tk2dBaseSprite LevelBg
        {
            get { return _levelBg; }
        }

        public Text Level
        {
            get { return _level; }
        }

        public LocalizedText SkillDescription
        {
            get { return _skillDescription; }
        }

        public tk2dBaseSprite SkillDescriptionBg
        {
            get { return _skillDescriptionBg; }
        }
    }
}
