/*
 * Creates reward views from prefabs loaded once, when the factory is constructed, and keyed by the
 * component type the caller asks for. HeroesAssetManager.Instance must be able to provide these
 * assets at construction.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Gui.Views.Popup.IslandReward;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Rewards
{
    public sealed class RewardFactory : IRewardFactory
    {
        private readonly Dictionary<Type, GameObject> _prefabs;

        public RewardFactory()
        {
            _prefabs = new Dictionary<Type, GameObject>
            {
                { typeof(New.DeckGuardianCardView), HeroesAssetManager.Instance.GetAsset<GameObject>("DefaultResources/Prefabs/UI/New/DeckGuardianCardView.prefab") },
                { typeof(New.DeckSpellCardView), HeroesAssetManager.Instance.GetAsset<GameObject>("DefaultResources/Prefabs/UI/New/DeckSpellCardView.prefab") },
                { typeof(ChampionRewardView), HeroesAssetManager.Instance.GetAsset<GameObject>("DefaultResources/Prefabs/UI/New/ChampionRewardView.prefab") },
                { typeof(New.RewardCardView), HeroesAssetManager.Instance.GetAsset<GameObject>("DefaultResources/Prefabs/UI/New/CardRewardView.prefab") },
            };
        }

		/// <summary>
		/// Instantiates the prefab registered for T and returns its T component; an unregistered T
		/// throws KeyNotFoundException from the dictionary lookup.
		/// </summary>
		public T GetRewardView<T>() where T : Component
        {
            var instance = (GameObject.Instantiate(_prefabs[typeof(T)]) as GameObject).GetComponent<T>();
            return instance;
        }
    }
}
