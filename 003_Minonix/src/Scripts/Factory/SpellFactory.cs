/*
 * Supplies spell UI elements and assets: icon view prefabs are instantiated from the shared asset
 * manager, icons load asynchronously from per-spell bundles, and animations are read
 * synchronously. Paths follow "Spells/<id>/<kind>/<id>" with a .png or .prefab extension.
 */
using System;
using Extensions.AssetBundles;
using Gui.Views.Elements.Spells;
using UnityEngine;
using Minonix.Client.Common;

namespace Scripts.Factory
{
    public class SpellFactory : BaseFactory
    {
        public SpellFactory()
        {
        }

        /// <summary>
        /// Each call instantiates a new copy of the prefab, so the caller owns the returned view.
        /// </summary>
        public SmallSpellIconView GetSmallIconView()
        {
            SmallSpellIconView prefab = HeroesAssetManager.Instance.GetAsset<SmallSpellIconView>("DefaultResources/Prefabs/UI/Spells/SmallSpellIconView.prefab");
            return UnityEngine.Object.Instantiate(prefab);
        }

        public BigSpellIconView GetBigIconView()
        {
            BigSpellIconView prefab = HeroesAssetManager.Instance.GetAsset<BigSpellIconView>("DefaultResources/Prefabs/UI/Spells/BigSpellIconView.prefab");
            return UnityEngine.Object.Instantiate(prefab);
        }

        /// <summary>
        /// The bundle key is "si_" plus the spell id; for id "abc" the icon path is
        /// "Spells/abc/icon/abc.png". The loader is kept by the base factory for later disposal.
        /// </summary>
        public void GetSpellIconAsynk(string spellId, Action<Texture2D> onTextureLoad)
        {

            string iconId = "si_" + spellId;
            string iconPath = GetSpellIconPath(spellId);
            IDisposable loader = AssetBundleAsynkLoader.GetOrLoad<Texture2D>(iconId, iconPath, onTextureLoad);
            AddDisposable(loader);
        }

        public GameObject GetSpellAnimation(string spellName)
        {
            return HeroesAssetManager.Instance.GetAsset<GameObject>(GetSpellAnimationPath(spellName));
        }

        private string GetSpellIconPath(string spellId)
        {
            return "Spells/" + spellId + "/icon/" + spellId + ".png";
        }

        private string GetSpellAnimationPath(string spellId)
        {
            return "Spells/" + spellId + "/animation/" + spellId + ".prefab";
        }
    }
}
