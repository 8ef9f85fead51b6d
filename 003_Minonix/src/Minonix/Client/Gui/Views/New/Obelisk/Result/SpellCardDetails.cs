/*
 * Shows a spell card inside a result detail view. Initialize passes the stored value object, cast
 * to SpellDetailsVO, to the base Show. The overridden Init fills the card view from the spell and
 * picks the animation color from the spell's mana color. When the spell carries dust, Init
 * prepares the reward element, and AppearComplete reveals it after the base appear step finishes.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Views.Elements;
using Minonix.Client.Gui.Views.New.CardInfoHelper;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.Obelisk.Result
{
    internal class SpellCardDetails : CardDetails<SpellDetailsVO>
    {
        [SerializeField]
        private SpellCardView     _cardView;
        [SerializeField]
        private CardRewardElement _cardRewardElement;

        public SpellCardDetails(SpellCardView cardView)
        {
            _cardView = cardView;
        }

        public SpellCardView CardView { get { return _cardView; } }

        protected override void Init(SpellDetailsVO spell)
        {
            SelctAnimColor(spell.GameSpell.ManaColor);
            _cardView.Init(spell.GameSpell);
            _cardView.IsDraggable = false;

            // A dust amount of zero or less leaves the reward element untouched, so it is neither
            // set up here nor shown in AppearComplete.
            if(spell.Dust > 0)
            {
                // The back time is set before InitDust, so the element already has it when the
                // dust amount is applied.
                _cardRewardElement.ShowBackTime = 0.3f;
                _cardRewardElement.InitDust(spell.Dust);
            }
        }

        public override void Initialize()
        {
            base.Initialize();

            Show((SpellDetailsVO)ValueObject, null);
        }

        public override void AppearComplete()
        {
            base.AppearComplete();

            if(((SpellDetailsVO)ValueObject).Dust > 0) _cardRewardElement.Show();
        }
    }
}
