/*
 * Fills a guardian card in the battle log from a GameUnit. The icon texture loads asynchronously
 * through a UnitFactory, colour and rarity pick tk2d sprites by name, and the stat texts, mana
 * cost and localized name are written directly. Init is the entry point and does nothing when it
 * is handed the unit already shown; UpdateImage, SetColorSettings and SetRaritySettings are the
 * steps it runs. ShowSkillDescription is separate and reveals the skill text and its background.
 * The factory is created with the component and disposed in OnDestroy.
 */
using System;
using Minonix.Client.Common.Models;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using Scripts.Factory;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views.Cards
{
    public class GuardianCardView : BattleCardView
    {
        /// <summary>
        /// Created in the constructor; this one instance serves every icon request the card makes
        /// until OnDestroy disposes it.
        /// </summary>
        private readonly UnitFactory _unitFactory;

        [SerializeField, UsedImplicitly]
        private GuardianCardSettings _guardianCardSettings;

        public GameUnit Guardian { get; private set; }

        protected GuardianCardSettings GuardianCardSettings
        {
            get { return _guardianCardSettings; }
        }

        public GuardianCardView()
        {
            _unitFactory = new UnitFactory();
        }

        public void Init(GameUnit guardian)
        {
            // This is a reference check, so repeated Init calls with the same unit don't reload
            // the icon. Passing null after a unit clears Guardian but leaves the old texts and
            // sprites in place.
            if (Guardian == guardian)
            {
                return;
            }

            Guardian = guardian;

            if (Guardian == null)
            {
                return;
            }

            // UpdateImage sets Guardian again to the same value. It is public so that callers can
            // refresh only the icon.
            UpdateImage(guardian);
            SetColorSettings(guardian.Color);
            SetRaritySettings(guardian.RarityType);

            if (_guardianCardSettings.Attack != null)
            {
                _guardianCardSettings.Attack.text = guardian.Atk.ToString();
            }

            if (_guardianCardSettings.Hp != null)
            {
                _guardianCardSettings.Hp.text = guardian.Hp.ToString();
            }

            // The cost shown is the current evolve's RessurectionCost, and it is skipped when the
            // unit has no current evolve.
            if (BattleCardSettings.ManaCost != null && guardian.CurrentEvolve != null)
            {
                BattleCardSettings.ManaCost.text = guardian.CurrentEvolve.RessurectionCost.ToString();
            }

            if (_guardianCardSettings.Level != null)
            {
                _guardianCardSettings.Level.text = Guardian.Level.ToString();
            }

            if (BaseCardSettings.Name != null)
            {
                // The localization key combines identifier and evolve index; for example,
                // identifier 12 at evolve index 2 gives "guardian_12_2_name".
                string guardianNameLocalize = "guardian_" + guardian.Identifier + "_" + guardian.EvolveIndex + "_name";
                BaseCardSettings.Name.UpdateValue(guardianNameLocalize);
            }
        }

        public void UpdateImage(GameUnit guardian)
        {
            Guardian = guardian;

            if (guardian == null)
            {
                return;
            }

            // The texture is applied in the callback whenever the factory delivers it, so the
            // image may change after UpdateImage has returned.
            if (BaseCardSettings.Image != null)
            {
                _unitFactory.GetUnitIconAsynk(
                    guardian.Identifier.ToString(), guardian.EvolveIndex.ToString(), guardian.CurrentEvolve.Identifier,
                    texture => { BaseCardSettings.Image.material.mainTexture = texture; });
            }
        }

        public void ShowSkillDescription(Motor.Model.Skill skill)
        {
            if (skill == null)
            {
                return;
            }

            // The key is built from the skill id, so id 7 gives "skill_7_desc". Both objects are
            // switched on here, and nothing in this class hides them again.
            _guardianCardSettings.SkillDescription.UpdateValue("skill_" + skill.Id + "_desc");

            _guardianCardSettings.SkillDescriptionBg.gameObject.SetActive(true);
            _guardianCardSettings.SkillDescription.gameObject.SetActive(true);
        }

        /// <summary>
        /// For a rarity type r, the level background gets "ev_r" and both card halves get
        /// "guard_r".
        /// </summary>
        protected void SetRaritySettings(string rarityType)
        {
            if (_guardianCardSettings.LevelBg != null)
            {
                _guardianCardSettings.LevelBg.SetSprite("ev_" + rarityType);
            }

            if (BattleCardSettings.CardLeft != null)
            {
                BattleCardSettings.CardLeft.SetSprite("guard_" + rarityType);
            }

            if (BattleCardSettings.CardRight != null)
            {
                BattleCardSettings.CardRight.SetSprite("guard_" + rarityType);
            }
        }

        /// <summary>
        /// Unity calls OnDestroy by name, hence UsedImplicitly; disposing the factory here ties its
        /// lifetime to the card.
        /// </summary>
        [UsedImplicitly]
        private void OnDestroy()
        {
            _unitFactory.Dispose();
        }

        private void SetColorSettings(ColorType type)
        {
            // Only the first letter of the lowercased enum name is used, so a value named Red
            // would give "new_mana_r". Two colours that share an initial resolve to the same
            // sprites.
            char colorChar = type.ToString().ToLower()[0];

            if (BattleCardSettings.ManaSprite != null)
            {
                BattleCardSettings.ManaSprite.SetSprite("new_mana_" + colorChar);
            }

            if (BattleCardSettings.OrnamentLeft != null)
            {
                BattleCardSettings.OrnamentLeft.SetSprite("guard_ornament_" + colorChar);
            }

            if (BattleCardSettings.OrnamentRight != null)
            {
                BattleCardSettings.OrnamentRight.SetSprite("guard_ornament_" + colorChar);
            }
        }
    }
}
