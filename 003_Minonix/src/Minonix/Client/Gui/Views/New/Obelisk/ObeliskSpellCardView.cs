/*
 * Spell card for the wheel, acting as its own pooled item. It passes the card's spell to the
 * nested spell view and leaves that view unchanged when the card has no spell.
 */
namespace Minonix.Client.Gui.Views.New.Obelisk
{
    using JetBrains.Annotations;

    using UnityEngine;

    using Domain;

    public sealed class ObeliskSpellCardView : ObeliskCardView<ObeliskSpellCardView>
    {
        [SerializeField]
        [UsedImplicitly]
        private SpellCardView _cardView;

        protected override ObeliskSpellCardView View { get { return this; } }

        protected override void OnApplyCard(CardInfo cardInfo)
        {
            if (cardInfo.GameSpell == null)
            {
                return;
            }

            _cardView.Init(cardInfo.GameSpell);
        }
    }
}
