/*
 * Builds guardian icon views and loads unit assets. The two icon views are instantiated from fixed
 * prefab paths through HeroesAssetManager. Unit icons and animations are found by building bundle
 * paths from unit ids or names, then handing those paths to HeroesAssetManager or
 * AssetBundleAsynkLoader. Only the asynchronous icon load passes the loader's returned disposer to
 * AddDisposable.
 */
using Assets.Scripts.Framework.Utils;
using Minonix.Client.Common;
using Extensions.AssetBundles;
using Gui.Views.Elements.Guardians;
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Scripts.Factory
{
    public class UnitFactory : BaseFactory
    {
        public UnitFactory()
        {

        }

        public SmallGuardianIconView GetSmallIconView()
        {
            var prefabPath = "DefaultResources/Prefabs/UI/Guardians/SmallGuardianIconView.prefab";
            var prefab = HeroesAssetManager.Instance.GetAsset<SmallGuardianIconView>(prefabPath);
            var icon = Object.Instantiate(prefab);
            return icon;
        }

        public BigGuardianIconView GetBigIconView()
        {
            var prefabPath = "DefaultResources/Prefabs/UI/Guardians/BigGuardianIconView.prefab";
            var prefab = HeroesAssetManager.Instance.GetAsset<BigGuardianIconView>(prefabPath);
            var icon = Object.Instantiate(prefab);
            return icon;
        }

        public void GetUnitIconAsynk(string unitId, string unitEvolveId, string unitEvolveIdentifier, Action<Texture2D> onTextureLoad)
        {
            // For unit "7" and evolve "2" the key is "ui_7-2" and the path is
            // "Units/7-2/icon/<identifier>.png". The key leaves out the identifier, so two
            // identifiers for the same unit and evolve share one key.
            var key = "ui_" + unitId + "-" + unitEvolveId;
            var path = GetUnitIconPath(unitId, unitEvolveId, unitEvolveIdentifier);

            var disposer = AssetBundleAsynkLoader.GetOrLoad(key, path, onTextureLoad);
            AddDisposable(disposer);
        }

        public DBAsset GetUnitAnimation(string unitName)
        {
            return HeroesAssetManager.Instance.GetAsset<DBAsset>(GetUnitAnimationPath(unitName));
        }

        public void GetUnitAnimation(string unitName, Action<DBAsset> onTextureLoad)
        {
            // Uses the bare unit name as the loader key and keeps no disposer, unlike
            // GetUnitIconAsynk.
            AssetBundleAsynkLoader.GetOrLoad(unitName, GetUnitAnimationPath(unitName), onTextureLoad);
        }

        private string GetUnitIconPath(string unitId, string unitEvolveId, string unitEvolveIdentifier)
        {
            var bundleName = unitId + "-" + unitEvolveId;
            return "Units/" + bundleName + "/icon/" + unitEvolveIdentifier + ".png";
        }

        private string GetUnitAnimationPath(string unitName)
        {
            // For "orc" this gives "Units/orc/animation/orc.asset".
            return "Units/" + unitName + "/animation/" + unitName + ".asset";
        }
    }
}
