/*
 * Builds the battle log tape objects by loading prefabs from one resource folder through
 * HeroesAssetManager, instantiating them and returning their component of the requested type.
 */
namespace Minonix.Client.Battle.BattleLog.Tape
{
    using Minonix.Client.Common;

    using UnityEngine;

    public class TapeViewFactory
    {
        #region Constants

        private const string TapePath = "DefaultResources/Prefabs/Battle/BattleLog/Tape/";

        private const string TapeItemPrefab = "TapeItem.prefab";

        private const string TapeViewPrefab = "TapeView.prefab";

        #endregion

        public TapeItem CreateTapeItem()
        {
            return Create<TapeItem>(TapePath + TapeItemPrefab);
        }

        public Minonix.Battle.BattleLog.Tape.TapeView CreateTapeView()
        {
            return Create<Minonix.Battle.BattleLog.Tape.TapeView>(TapePath + TapeViewPrefab);
        }

        #region Private

        private T Create<T>(string path)
        {
            var asset = HeroesAssetManager.Instance.GetAsset<GameObject>(path);
            var instance = (GameObject) Object.Instantiate(asset);
            // Names the copy like the prefab, replacing the "(Clone)" suffix that Unity adds.
            instance.name = asset.name;

            // Null when the prefab carries no component of type T.
            var returnVal = instance.GetComponent<T>();

            return returnVal;
        }
        #endregion
    }
}
