/*
 * Loads a PvP league chest prefab asynchronously from a per-league bundle. Leagues above 7 are
 * capped at 7, so league 9 loads from "PvpLeagueChest_7"; the loader is registered with the base
 * factory for disposal.
 */
using System;
using Extensions.AssetBundles;

namespace Scripts.Factory
{
    public class PvpLeagueChestFactory : BaseFactory
    {
        public PvpLeagueChestFactory()
        {
        }

        public void GetPvpLeagueChest(int league, Action<UnityEngine.GameObject> onAssetLoad)
        {
            league = league > 7 ? 7 : league;
            string fullLeagueName = "PvpLeagueChest_" + league;
            string chestPath = "LeaguesContent/" + fullLeagueName + "/PvpChest.prefab";
            IDisposable loader = AssetBundleAsynkLoader.GetOrLoad<UnityEngine.GameObject>(fullLeagueName, chestPath, onAssetLoad);
            AddDisposable(loader);
        }
    }
}
