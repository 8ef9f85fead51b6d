/*
 * Builds one battle-log panel showing the acting card, a direction arrow and target cards in slots
 * of a chosen layout. The three public Init overloads differ only in the acting card type and all
 * forward to InitTargets. InitTargets picks a layout by target count, places the acting card and
 * toggles the arrows, then fills slots with champions, then guardians, then spells. The card
 * factory is created in Awake, so Init must run after Awake.
 */
using System;
using System.Linq;
using Minonix.Client.Battle.BattleLog.Events.Models;
using Minonix.Client.Battle.BattleLog.Events.Views.Cards;
using Minonix.Client.Common.Models;
using JetBrains.Annotations;
using Motor.Model;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views.Targets
{
    /// <summary>
    /// Отображение целей (Агрессия, юниты, заклинания)
    /// </summary>
    public class TargetsView : MonoBehaviour
    {
        /// <summary>
        /// типизация для отображения стрелочек
        /// </summary>
        public enum ArrowType
        {
            /// <summary>
            /// Неизвестный тип
            /// </summary>
            None = -1,

            /// <summary>
            /// Атака
            /// </summary>
            Out = 0,

            /// <summary>
            /// Идущие цели
            /// </summary>
            In = 1,

            /// <summary>
            /// These aliases share the values 0 and 1 with Out and In, so they select the same
            /// arrow objects.
            /// </summary>
            FromLeftToRight = Out,
            FromRightToLeft = In
        }

        /// <summary>
        /// The selection loop takes the first non-null layout whose slot count covers the targets,
        /// so this array should be ordered by ascending slot count.
        /// </summary>
        [SerializeField, UsedImplicitly, Tooltip("order by number of targets")] private TargetsLayout[] _targetsLayouts;

        [SerializeField, UsedImplicitly] private GameObject _arrowContainer;
        /// <summary>
        /// Indexed by the integer value of ArrowType: index 0 is Out, index 1 is In.
        /// </summary>
        [SerializeField, UsedImplicitly] private GameObject[] _arrows;

        private CardFactory _cardFactory;

        /// <summary>
        /// инициализация для вызывающего цели чемпиона
        /// </summary>
        public void Init(GameChampion actingChampion, Skill skill, ArrowType arrow, GameChampion[] targetChampions, GameUnit[] targetGuardians, GameSpell[] targetSpells)
        {
            InitTargets(actingChampion, skill, arrow, targetChampions, targetGuardians, targetSpells);
        }

        /// <summary>
        /// инициализация для вызывающего цели охранника
        /// </summary>
        public void Init(GameUnit actingUnit, Skill skill, ArrowType arrow, GameChampion[] targetChampions, GameUnit[] targetGuardians, GameSpell[] targetSpells)
        {
            InitTargets(actingUnit, skill, arrow, targetChampions, targetGuardians, targetSpells);
        }

        /// <summary>
        /// инициализация для вызывающего цели заклинания
        /// </summary>
        public void Init(GameSpell actingSpell, ArrowType arrow, GameChampion[] targetChampions, GameUnit[] targetGuardians, GameSpell[] targetSpells)
        {
            // Spells carry no skill, so null is passed; the spell branch of InitTargets never
            // reads the skill.
            InitTargets(actingSpell, null, arrow, targetChampions, targetGuardians, targetSpells);
        }

        private void InitTargets<T>(T actingCard, Skill skill, ArrowType arrow, GameChampion[] targetChampions, GameUnit[] targetGuardians, GameSpell[] targetSpells)
        {
            TargetsLayout layout = null;
            // A null target array counts as zero targets.
            int targetCount = (targetChampions?.Length ?? 0) + (targetGuardians?.Length ?? 0) + (targetSpells?.Length ?? 0);

            // If no layout has enough slots, the loop ends with the last non-null layout still
            // selected, and surplus targets are dropped by the clamp below. Example: with slot
            // counts 1, 2 and 4, three targets pick the 4-slot layout and six targets also get it.
            for (int i = 0; i < _targetsLayouts.Length; i++)
            {
                if (_targetsLayouts[i] == null)
                    continue;
                layout = _targetsLayouts[i];
                if (layout.TargetsContainers.Length >= targetCount)
                    break;
            }

            // Reached only when the layouts array is empty or every entry is null, so nothing is
            // shown.
            if (layout == null)
                return;

            var useCardContainer = layout.ChampionCardContainer;
            BaseCardView actingView;
            // The runtime type of the acting card picks both its container and its view. Guardians
            // and champions show the skill description, and spells get their description
            // highlighted. Any other type throws ArgumentException.
            if (actingCard is GameUnit)
            {
                useCardContainer = layout.GuardianCardContainer;
                var guardianCardView = _cardFactory.CreateCard(actingCard as GameUnit);
                actingView = guardianCardView;
                guardianCardView.ShowSkillDescription(skill);
            }
            else if (actingCard is GameSpell)
            {
                useCardContainer = layout.SpellCardContainer;
                var spellCardView = _cardFactory.CreateCard(actingCard as GameSpell);
                actingView = spellCardView;
                spellCardView.SetDescriptionHighlight(true);
            }
            else if (actingCard is GameChampion)
            {
                useCardContainer = layout.ChampionCardContainer;
                var championCardView = _cardFactory.CreateCard(actingCard as GameChampion);
                actingView = championCardView;
                championCardView.ShowSkillDescription(skill);
            }
            else
                throw new ArgumentException("unknown acting card type", nameof(actingCard));

            actingView.transform.SetParent(useCardContainer, false);
            actingView.transform.localPosition = Vector3.zero;

            // Only the arrow whose index equals the enum value stays active, so None (-1) hides
            // every arrow.
            for (int i = 0; i < _arrows.Length; i++)
                _arrows[i].SetActive(i == (int)arrow);

            // The arrow is shown only when the layout has target slots, and it is moved into that
            // layout's arrow anchor.
            if (layout.TargetsContainers.Length > 0)
            {
                _arrowContainer.transform.SetParent(layout.ArrowContainer, false);
                _arrowContainer.transform.localPosition = Vector3.zero;
                _arrowContainer.gameObject.SetActive(true);
            }
            else
                _arrowContainer.gameObject.SetActive(false);

            // Clamps to the slot count, so targets beyond the layout's slots are not shown.
            int count = Mathf.Min(targetCount, layout.TargetsContainers.Length);
            int targetIndex = 0;
            if (targetChampions != null)
            {
                // targetIndex is shared by all three loops, so each group starts in the slot after
                // the previous group. A null target or slot is skipped but still uses up its slot.
                for (int end = Mathf.Min(count, targetChampions.Length); targetIndex < end; targetIndex++)
                {
                    var targetChampion = targetChampions[targetIndex];
                    var targetContainer = layout.TargetsContainers[targetIndex];
                    if (targetChampion == null || targetContainer == null)
                        continue;

                    var championCardView = _cardFactory.CreateCard(targetChampion);
                    championCardView.transform.SetParent(targetContainer, false);
                    championCardView.transform.localPosition = Vector3.zero;
                }
            }

            if (targetGuardians != null)
            {
                for (int end = Mathf.Min(count, targetIndex + targetGuardians.Length); targetIndex < end; targetIndex++)
                {
                    // Maps the slot index back into each array by subtracting the lengths of the
                    // earlier groups. Example: 2 champions, 1 guardian and 1 spell fill slots 0–1
                    // with champions; the guardian uses slot 2 with guardianIndex 2−2=0, and the
                    // spell uses slot 3 with spellIndex 3−3=0.
                    int guardianIndex = targetIndex - (targetChampions?.Length ?? 0);
                    var targetGuardian = targetGuardians[guardianIndex];
                    var targetContainer = layout.TargetsContainers[targetIndex];
                    if (targetGuardian == null || targetContainer == null)
                        continue;

                    var guardianCardView = _cardFactory.CreateCard(targetGuardian);
                    guardianCardView.transform.SetParent(targetContainer, false);
                    guardianCardView.transform.localPosition = Vector3.zero;
                }
            }

            if (targetSpells != null)
            {
                for (; targetIndex < count; targetIndex++)
                {
                    int spellIndex = targetIndex - ((targetChampions?.Length ?? 0) + (targetGuardians?.Length ?? 0));
                    var targetSpell = targetSpells[spellIndex];
                    var targetContainer = layout.TargetsContainers[targetIndex];
                    if (targetSpell == null || targetContainer == null)
                        continue;

                    var spellCardView = _cardFactory.CreateCard(targetSpell);
                    spellCardView.transform.SetParent(targetContainer, false);
                    spellCardView.transform.localPosition = Vector3.zero;
                }
            }

            // The layout is activated only after all cards are placed.
            layout.gameObject.SetActive(true);
        }

        [UsedImplicitly]
        private void Awake()
        {
            _cardFactory = new CardFactory();
        }
    }
}
