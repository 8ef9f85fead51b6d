/*
 * Builds battle-log card views. Each CreateCard overload loads a prefab of the matching view type
 * from a fixed asset path, instantiates it and passes the model to that view's Init. The returned
 * object is not parented or positioned here.
 */
using UnityEngine;
using Minonix.Client.Battle.BattleLog.Events.Views.Cards;
using Minonix.Client.Common.Models;
using Minonix.Client.Common;

namespace Minonix.Client.Battle.BattleLog.Events.Views
{
    /// <summary>
    /// Класс, инкапсулирующий методы создания карт в битве для лога.
    /// </summary>
	public class CardFactory
	{
        #region Constants
        /// <summary>
        /// Each path must point to a prefab whose root carries the matching view component, since
        /// GetAsset is typed to it.
        /// </summary>
        private const string SpellCardPrefabPath = "DefaultResources/Prefabs/Battle/BattleLog/EventViews/Cards/SpellCard.prefab";
        private const string GuardianCardPrefabPath = "DefaultResources/Prefabs/Battle/BattleLog/EventViews/Cards/GuardianCard.prefab";
        private const string ChampionCardPrefabPath = "DefaultResources/Prefabs/Battle/BattleLog/EventViews/Cards/ChampionCard.prefab";
        #endregion

        /// <summary>
        /// The overload is chosen by the argument's static type. For an active prefab, Unity runs
        /// Awake inside Instantiate, and ChampionCardView.Init relies on that for its icon view.
        /// </summary>
        public ChampionCardView CreateCard(GameChampion champion)
		{
            var prefab = HeroesAssetManager.Instance.GetAsset<ChampionCardView>(ChampionCardPrefabPath);
            var card = Object.Instantiate(prefab);
            card.Init(champion);
            return card;
		}

		public GuardianCardView CreateCard(GameUnit guardian)
        {
            var prefab = HeroesAssetManager.Instance.GetAsset<GuardianCardView>(GuardianCardPrefabPath);
            var card = Object.Instantiate(prefab);
		    card.Init(guardian);
            return card;
		}

        public SpellCardView CreateCard(GameSpell spell)
		{
            var prefab = HeroesAssetManager.Instance.GetAsset<SpellCardView>(SpellCardPrefabPath);
            var card = Object.Instantiate(prefab);
            card.Init(spell);
            return card;
		}
	}
}
