/*
 * Guardian card for the wheel, acting as its own pooled item. It passes the card's unit to the
 * nested guardian view and leaves that view unchanged when the card has no unit.
 */
namespace Minonix.Client.Gui.Views.New.Obelisk
{
    using JetBrains.Annotations;

    using UnityEngine;

    using Domain;

    public sealed class ObeliskGuardianCardView : ObeliskCardView<ObeliskGuardianCardView>
    {
        [SerializeField]
        [UsedImplicitly]
        private GuardianCardView _cardView;

        protected override ObeliskGuardianCardView View { get { return this; } }

        protected override void OnApplyCard(CardInfo cardInfo)
        {
            if (cardInfo.GameUnit == null)
            {
                return;
            }

            _cardView.Init(cardInfo.GameUnit);
        }
    }
}
