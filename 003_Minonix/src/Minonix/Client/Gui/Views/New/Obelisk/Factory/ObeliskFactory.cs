/*
 * Supplies obelisk guardian and spell card views from two expandable pools. The constructor
 * creates one container GameObject named after the class, which both pools share, and loads both
 * prefabs through HeroesAssetManager. It builds each pool with a create method, a container
 * strategy and the value 20. The create methods instantiate the prefab, take its view component
 * and place it at (1000, 1000, 1000) in world space.
 */
using Minonix.Client.Common;
using Minonix.Client.Core.Pool;
using Minonix.Client.Core.Pool.Strategies;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.Obelisk.Factory
{
	public sealed class ObeliskFactory : IObeliskFactory
	{
		private readonly ExpandablePoolItems<ObeliskGuardianCardView> _guardianCardPool;

        private readonly ExpandablePoolItems<ObeliskSpellCardView> _spellCardPool;

        private readonly GameObject _guardianCardPrefab;

        private readonly GameObject _spellCardPrefab;

		public ObeliskFactory()
		{
			var containerObject = new GameObject(GetType().Name);

            // Loaded before the pool is built because the pool's create callback reads this field.
            _guardianCardPrefab = HeroesAssetManager.Instance.GetAsset<GameObject>(
                "DefaultResources/Prefabs/UI/New/ObeliskGuardianCardView.prefab");

            _guardianCardPool = new ExpandablePoolItems<ObeliskGuardianCardView>(
                CreateGuardianCardView, null, new ContainerItemStrategy<ObeliskGuardianCardView>(containerObject), 20);

            _spellCardPrefab = HeroesAssetManager.Instance.GetAsset<GameObject>(
                "DefaultResources/Prefabs/UI/New/ObeliskSpellCardView.prefab");

            _spellCardPool = new ExpandablePoolItems<ObeliskSpellCardView>(
                CreateSpellCardView, null, new ContainerItemStrategy<ObeliskSpellCardView>(containerObject), 20);
		}

		public ObeliskGuardianCardView GetGuardianCard()
		{
			return _guardianCardPool.GetItem();
		}

        public ObeliskSpellCardView GetSpellCard()
        {
            return _spellCardPool.GetItem();
        }

	    private ObeliskGuardianCardView CreateGuardianCardView(params object[] args)
	    {
            // GetComponent returns null when the prefab lacks the component, and that null would
            // be handed out by the pool.
            var obj = Object.Instantiate(_guardianCardPrefab).GetComponent<ObeliskGuardianCardView>();
            obj.transform.position = Vector3.one * 1000;
            return obj;
	    }

        private ObeliskSpellCardView CreateSpellCardView(params object[] args)
        {
            var obj = Object.Instantiate(_spellCardPrefab).GetComponent<ObeliskSpellCardView>();
            obj.transform.position = Vector3.one * 1000;
            return obj;
        }
	}
}
