/*
 * Shows a single reward item. ApplyReward checks the item against the unit, spell, champion and
 * resource kinds. For each match it creates the matching view through the RewardFactory built in
 * Awake, then parents it here at a fixed local position and initializes it. An item of none of
 * these kinds adds nothing.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Client.Gui.Views.New;
using Minonix.Client.Gui.Views.Popup.IslandReward;
using JetBrains.Annotations;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Rewards
{
    public sealed class RewardContainerView : View
    {
        private IRewardFactory _factory;

        [Inject, UsedImplicitly]
        public IApp App { get; private set; }

        /// <summary>
        /// The checks are separate ifs, not else-ifs, so every kind the item matches gets its own
        /// view.
        /// </summary>
        public void ApplyReward(GameItem gameItem)
        {
            var unitGameItem = gameItem as UnitGameItem;

            if (unitGameItem != null)
            {
                ApplyUnitReward(unitGameItem);
            }

            var spellGameItem = gameItem as SpellGameItem;
            if (spellGameItem != null)
            {
                ApplySpellReward(spellGameItem);
            }

            var championGameItem = gameItem as ChampionGameItem;
            if (championGameItem != null)
            {
                ApplyChampionReward(championGameItem);
            }

            var resourceGameItem = gameItem as ResourceGameItem;
            if (resourceGameItem != null)
            {
                ApplyResourceReward(resourceGameItem);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            _factory = new RewardFactory();
        }

        /// <summary>
        /// Unit and spell rewards are marked Available before the view reads them, and both use the
        /// same offset.
        /// </summary>
        private void ApplyUnitReward(UnitGameItem unitGameItem)
        {
            var gameUnit = App.GameFactory.CreateGameUnit(unitGameItem);
            gameUnit.Available = true;
            var view = _factory.GetRewardView<DeckGuardianCardView>();
            view.transform.parent = transform;
            view.transform.localPosition = new Vector3(-1.89f, -1.89f, -2f);
            view.Init(gameUnit);
        }

        private void ApplySpellReward(SpellGameItem spellGameItem)
        {
            var gameSpell = App.GameFactory.CreateGameSpell(spellGameItem);
            gameSpell.Available = true;
            var view =_factory.GetRewardView<DeckSpellCardView>();
            view.transform.parent = transform;
            view.transform.localPosition = new Vector3(-1.89f, -1.89f, -2f);
            view.Init(gameSpell);
        }

        private void ApplyChampionReward(ChampionGameItem championGameItem)
        {
            var view = _factory.GetRewardView<ChampionRewardView>();
            view.transform.parent = transform;
            view.transform.localPosition = new Vector3(0f, 0.7f, -2f);
            view.Init(championGameItem);
        }

        /// <summary>
        /// Every resource is shown with its Amount and the gem text type, whatever resource it is.
        /// </summary>
        private void ApplyResourceReward(ResourceGameItem resourceGameItem)
        {
            var view = _factory.GetRewardView<RewardCardView>();
            view.transform.parent = transform;
            view.transform.localPosition = new Vector3(0f, -0.95f, -2f);
            view.InitGemsReward(resourceGameItem.Amount, (int)ClickableTextType.Gem);
        }
    }
}
