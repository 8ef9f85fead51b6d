/*
 * Fills a spell card in the battle log from a GameSpell, in the same way as the guardian card. The
 * icon texture loads asynchronously through a SpellFactory, and rarity and mana colour pick tk2d
 * sprites by name with a "spell_" prefix. The mana cost, localized name and current evolve
 * description are written directly. Unlike the guardian card, Init reapplies everything even for
 * the spell already shown. The factory lives from construction until OnDestroy disposes it.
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
    public class SpellCardView : BattleCardView
    {
        private readonly SpellFactory _spellFactory;

        [SerializeField, UsedImplicitly]
        private SpellCardSettings _spellCardSettings;

        public SpellCardView()
        {
            _spellFactory = new SpellFactory();
        }

        public SpellCardSettings SpellCardSettings
        {
            get { return _spellCardSettings; }
        }

        public GameSpell Spell { get; private set; }

        public void Init(GameSpell spell)
        {
            Spell = spell;

            // A null spell clears Spell and returns, leaving the previous texts and sprites on
            // screen.
            if (Spell == null)
            {
                return;
            }

            // The icon is only requested when the spell has a FullIdentifier; otherwise the image
            // keeps its previous texture.
            if (BaseCardSettings.Image != null && spell.FullIdentifier != null)
            {
                _spellFactory.GetSpellIconAsynk(
                    spell.FullIdentifier,
                    texture => { BaseCardSettings.Image.material.mainTexture = texture; });
            }

            InitCardRaritySettings(Spell.RarityType);

            if (BattleCardSettings.ManaCost != null)
            {
                BattleCardSettings.ManaCost.text = spell.CurrentEvolve.ManaCost.ToString();
            }

            SetColorSettings(spell.ManaColor);

            if (BaseCardSettings.Name != null)
            {
                BaseCardSettings.Name.UpdateValue("spell_" + spell.Identifier + "_name");
            }

            if (SpellCardSettings.Description != null)
            {
                // GetCurrentEvolveDesc supplies the key directly, unlike the name key built above.
                SpellCardSettings.Description.UpdateValue(spell.GetCurrentEvolveDesc());
            }
        }

        /// <summary>
        /// Init never touches the highlight, so it stays as last set across spells until a caller
        /// changes it.
        /// </summary>
        public void SetDescriptionHighlight(bool flag)
        {
            _spellCardSettings.DescriptionHighlight.gameObject.SetActive(flag);
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            _spellFactory.Dispose();
        }

        private void InitCardRaritySettings(string spellRarityType)
        {
            if (BattleCardSettings.CardLeft != null)
            {
                BattleCardSettings.CardLeft.SetSprite("spell_" + spellRarityType);
            }

            if (BattleCardSettings.CardRight != null)
            {
                BattleCardSettings.CardRight.SetSprite("spell_" + spellRarityType);
            }
        }

        private void SetColorSettings(ColorType colorType)
        {
            // This uses the same first-letter scheme as the guardian card. The mana sprite name is
            // shared, but the ornaments use "spell_ornament_".
            char colorChar = colorType.ToString().ToLower()[0];

            if (BattleCardSettings.ManaSprite != null)
            {
                BattleCardSettings.ManaSprite.SetSprite("new_mana_" + colorChar);
            }

            if (BattleCardSettings.OrnamentLeft != null)
            {
                BattleCardSettings.OrnamentLeft.SetSprite("spell_ornament_" + colorChar);
            }

            if (BattleCardSettings.OrnamentRight != null)
            {
                BattleCardSettings.OrnamentRight.SetSprite("spell_ornament_" + colorChar);
            }
        }
    }
}
