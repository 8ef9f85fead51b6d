/*
 * Fills a spell card's view from its GameCard and then runs the shared base setup. It sets the
 * rarity sprites, picks the ornament and mana sprites from the card colour, and shows a localized
 * name plus the description for the spell's current evolve level.
 */
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players;
using UnityEngine;
using UnityEngine.UI;
using Minonix.Client.SmartLocalizationHelpers;
using SmartLocalization;
using Motor.Model;

namespace Minonix.Client.Battle.Card.Spell
{
    public class SpellCardView : BaseCardView
    {
        [SerializeField]
        private Text _text;

        public override void Init(GameCard card, IPlayerController player)
        {
            SetRaritySettings(card.Spell.RarityType);

            // The lowercase first letter of the colour's name selects the sprites. For example, a
            // colour named Blue gives 'b' and the ornament "spell_ornament_b".
            char manaType = card.Color.ToString().ToLower()[0];
            SetOrnamentSprite("spell_ornament_" + manaType);
            SetManaSprite(manaType);

            // The name lookup key is built as spell_<Identifier>_name.
            SetName(LanguageManager.Instance.GetTextValueOrKeyname("spell_"+ card.Spell.Identifier+"_name"));

            var description = LanguageManager.Instance.GetTextValueOrKeyname(card.Spell.GetCurrentEvolveDesc());
            _text.text = description;

            base.Init(card, player);
        }

        /// <summary>
        /// Both card halves use the rarity sprite with the spell_ prefix.
        /// </summary>
        protected override void SetRaritySettings(string rarityType)
        {
            _cardLeft.SetSprite("spell_"+rarityType);
            _cardRight.SetSprite("spell_"+rarityType);
        }
    }
}
