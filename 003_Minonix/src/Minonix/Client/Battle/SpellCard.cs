/*
 * Model for a spell card. Init logs an error and stops for a GameCard that is not a spell.
 * Otherwise it requests the spell icon asynchronously, setting it as the view's art when it
 * arrives, and then runs the base initialization.
 */
using Minonix.Client.Battle.Card.Spell;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players;
using Minonix.Utils.Logger;
using Scripts.Factory;
using UnityEngine;

namespace Minonix.Client.Battle
{
    public class SpellCard : BaseCard
    {
        private readonly SpellFactory _spellFactory;

        public SpellCard(SpellCardView cardView) : base(cardView)
        {
            _spellFactory = new SpellFactory();
        }

        public override void Init(GameCard card, IPlayerController player)
        {
            // A wrong type returns before base.Init, so the card is left uninitialized.
            if (card.Type != GameCardType.Spell)
            {
                LogService.Error(this, Minonix.Core.Logger.LogType.Game, "GameCard is not a {0}", GameCardType.Spell);
                return;
            }

            // Without a FullIdentifier no icon is requested and the art is left as it was.
            if (card.Spell.FullIdentifier != null)
            {
                // The texture callback may run after base.Init has already finished.
                _spellFactory.GetSpellIconAsynk(card.Spell.FullIdentifier, texture =>
                {
                    CardView.SetArtSpriteTexture(texture);
                });
            }

            base.Init(card, player);
        }
    }
}
