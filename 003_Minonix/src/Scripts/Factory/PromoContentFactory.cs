/*
 * Loads a promo asset asynchronously from the bundle named by the normalised promo type, at
 * "Promo/<type>/<asset>", and registers the loader with the base factory for disposal.
 */
using System;
using Minonix.Client.Statics;
using Extensions.AssetBundles;

namespace Scripts.Factory
{
    public class PromoContentFactory : BaseFactory
    {
        public PromoContentFactory()
        {
        }

        public void GetAssetAsynk<T>(string promoType, string assetName, Action<T> onTextureLoad) where T : UnityEngine.Object
        {
            promoType = PromoType.GetPromoType(promoType);

            string promoDescriptionPath = "Promo/" + promoType;
            IDisposable loader = AssetBundleAsynkLoader.GetOrLoad<T>(promoType, promoDescriptionPath + "/" + assetName, onTextureLoad);
            AddDisposable(loader);
        }
    }
}
