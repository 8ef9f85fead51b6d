using Minonix.Client.Battle.Card.Unit;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Players;
using Minonix.Utils.Logger;
using Scripts.Factory;

namespace Minonix.Client.Battle
{
    public class UnitCard : BaseCard
    {
        private readonly UnitFactory _unitFactory;

        public UnitCard(UnitCardView cardView) : base(cardView)
        {
            _unitFactory = new UnitFactory();
        }

        /// <summary>
        /// A card that is not a unit is logged and left uninitialised, as SpellCard does for
        /// spells. The icon loads asynchronously.
        /// </summary>
        public override void Init(GameCard card, IPlayerController player)
        {
            if (card.Type != GameCardType.Unit)
            {
                LogService.Error(this, Minonix.Core.Logger.LogType.Game, "GameCard is not a {0}", GameCardType.Unit);
                return;
            }

            var unit = card.Unit;
            _unitFactory.GetUnitIconAsynk(unit.Identifier.ToString(), unit.EvolveIndex.ToString(), unit.CurrentEvolve.Identifier, texture =>
            {
                CardView.SetArtSpriteTexture(texture);
            });

            base.Init(card, player);
        }
    }
}
