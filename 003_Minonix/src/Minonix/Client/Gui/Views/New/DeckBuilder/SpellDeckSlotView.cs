/*
 * Deck slot that shows a spell: Init passes the GameSpell to the embedded spell card view and sets
 * the rarity element from its rarity type.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.tk2d;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.DeckBuilder
{
    public class SpellDeckSlotView : DeckSlotItem
    {

        [SerializeField] private SpellCardView _spellCardView;

        public void Init(GameSpell gameSpell)
        {
            _spellCardView.Init(gameSpell);
            RarityElement.Initialize(gameSpell.RarityType);
        }
    }
}
