/*
 * Creates the views used by the army selection screen. Four prefabs are loaded through
 * HeroesAssetManager when the factory is constructed. Guardian and spell views come from
 * expandable pools, while item containers and champion views are instantiated fresh on each
 * request.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Core.Pool;
using Minonix.Client.Core.Pool.Strategies;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
	public sealed class SelectArmyFactory : ISelectArmyFactory
	{
		private readonly ExpandablePoolItems<SelectGuardianView> _guardianPool;

		private readonly ExpandablePoolItems<SelectSpellView> _spellPool;

		/// <summary>
		/// Keyed by view type. CreateView looks up the prefab for T here, so a type missing from
		/// this table throws KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<Type, GameObject> _prefabs = new Dictionary<Type, GameObject>
		{
			{ typeof(SelectItemContainer), HeroesAssetManager.Instance.GetAsset<GameObject>("UI/View/WorldBoss/SelectArmy/SelectItemContainer.prefab") },
			{ typeof(SelectGuardianView), HeroesAssetManager.Instance.GetAsset<GameObject>("UI/View/WorldBoss/SelectArmy/SelectGuardianView.prefab") },
			{ typeof(SelectSpellView), HeroesAssetManager.Instance.GetAsset<GameObject>("UI/View/WorldBoss/SelectArmy/SelectSpellView.prefab") },
			{ typeof(SelectChampionView), HeroesAssetManager.Instance.GetAsset<GameObject>("UI/View/WorldBoss/SelectArmy/SelectChampionView.prefab") },
		};

		public SelectArmyFactory()
		{
			// One holder GameObject, named after this class, is shared by both pool strategies.
			var el = new GameObject(GetType().Name);
			// CreateView is passed as the pool's creation callback, together with 20; the args
			// parameter is not used by it.
			_guardianPool = new ExpandablePoolItems<SelectGuardianView>(CreateView<SelectGuardianView>, null, new ContainerItemStrategy<SelectGuardianView>(el), 20);
			_spellPool = new ExpandablePoolItems<SelectSpellView>(CreateView<SelectSpellView>, null, new ContainerItemStrategy<SelectSpellView>(el), 20);
		}

		public SelectItemContainer GetItemContainer()
		{
			return CreateView<SelectItemContainer>(null);
		}

		public SelectGuardianView GetGuardianView()
		{
			var view = _guardianPool.GetItem();
			return view;
		}

		public SelectSpellView GetSpellView()
		{
			var spellView = _spellPool.GetItem();
			return spellView;
		}

		public SelectChampionView GetChampionView()
		{
			return CreateView<SelectChampionView>(null);
		}

		private T CreateView<T>(object[] args) where T : Component
		{
			var go = Object.Instantiate(_prefabs[typeof(T)]);
			// Returns null if the prefab root has no T component.
			var view = go.GetComponent<T>();
			return view;
		}
	}
}
