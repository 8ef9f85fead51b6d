using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HeroesOfPuzzleStone;
using UnityEngine;

namespace Minonix.Client.Common
{
    public class HeroesAssetBundle : AssetBundleManager<HeroesAssetBundle>
    {
        public override T GetDefaultAsset<T>(string assetName)
        {
            return GetAsset<T>("defaultresources", assetName, string.Empty);
        }

        public override T GetTutorialAsset<T>(string assetName)
        {
            // The tutorial bundle is searched for a GameObject, and the requested component is
            // taken from it, so T must be a component on that prefab's root.
            GameObject o = GetAsset<GameObject>("tutorial", assetName, string.Empty);
            return o.GetComponent<T>();
        }

        public override T GetAsset<T>(string bundleId, string assetName, string assetType = "")
        {
            // Ids are lower-cased before building the cache key: ("Tutorial", "Arrow") becomes
            // "tutorial_arrow", and with type "animation" it becomes "tutorial_arrow_animation".
            bundleId = bundleId.ToLower();
            assetName = assetName.ToLower();
           
            string assetId = bundleId + "_" + assetName + (assetType == string.Empty ? string.Empty : "_" + assetType);
            UnityEngine.Object o;
            // A cache hit skips the bundle search; the stored object is cast with as, so a hit of
            // another type returns null.
            if (CreatedAssets.TryGetValue(assetId, out o))
            {
                return o as T;
            }
            T asset = null;

            AssetBundle ab;
            // When the bundle has not been downloaded yet, the method returns null without a log
            // entry.
            if (AssetBundles.TryGetValue(bundleId, out ab))
            {
                foreach (string assetPath in ab.GetAllAssetNames())
                {
                    //skip resources not from _assetType folder
                    string curAssetType = assetType == string.Empty ? assetType : Path.GetFileNameWithoutExtension(Path.GetDirectoryName(assetPath));
                    // With a type given, the asset's parent folder name must equal it: for
                    // "assets/ui/animation/run.anim" the folder test yields "animation". With no
                    // type, only the file name without its extension is compared.
                    if (curAssetType == assetType && Path.GetFileNameWithoutExtension(assetPath) == assetName)
                    {
                        // Reading .asset on the async request waits for the load to finish, so
                        // this lookup completes synchronously.
                        asset = ab.LoadAssetAsync(assetPath, typeof(UnityEngine.Object)).asset as T;
                        // Animation assets are never cached, so each request for one loads it
                        // again from the bundle.
                        if (assetType != "animation")
                        {
                            CreatedAssets.Add(assetId, asset);
                        }
                        break;
                    }
                }

                if (asset == null)
                {
                    Debug.Log("Asset " + assetName + " is skiped in bundle " + bundleId + " " + assetType);
                }
            }
            return asset;
        }
        public override IEnumerator DownloadBundles(Action onLoadAction)
        {
            int downloadedCount = 0;
            foreach (string assetBundleName in AssetsForLoading)
            {
                // Bundles already held are skipped and do not advance the progress counter.
                if (AssetBundles.ContainsKey(assetBundleName))
                    continue;

                // Polls once per frame until Unity's cache is ready, which LoadFromCacheOrDownload
                // below reads and writes.
                while (!Caching.ready)
                {
                    yield return null;
               }

                string hash;
                // A bundle with no hash in the config is logged and skipped, again without
                // counting toward progress.
                if (!AssetBundleConfig.AssetBundles.TryGetValue(assetBundleName, out hash))
                {
                    Debug.LogError(string.Format("Asset bundle with id '{0}' wasn't found in config.", assetBundleName));
                    continue;
                }

                // Clears a failure left by an earlier attempt, so the list reflects only this
                // attempt's outcome.
                if (ErrorLoadingAssets.Contains(assetBundleName))
                {
                    ErrorLoadingAssets.Remove(assetBundleName);
                }

                var www = WWW.LoadFromCacheOrDownload(AssetBundleUrl + assetBundleName, Hash128.Parse(hash));
                yield return www;
                
				downloadedCount++;
                // Progress is a percentage of the whole list: with 4 bundles, the first finished
                // download reports 25 and the fourth 100. Failed downloads count too, since the
                // increment comes before the error check.
                LoadingNew.SetProgress(Mathf.RoundToInt(((float)downloadedCount / AssetsForLoading.Count) * 100));
                
				if (www.error != null)
                {
                    if (!ErrorLoadingAssets.Contains(assetBundleName))
                    {
                        ErrorLoadingAssets.Add(assetBundleName);
                    }

                    Debug.LogError("www.error " + assetBundleName + " Error " + www.error);
                    continue;
                }
                AssetBundles.Add(assetBundleName, www.assetBundle);

                www.Dispose();
            }
            // The pending list is emptied even if some bundles failed, and the callback runs in
            // every case, so callers must check ErrorLoadingAssets themselves.
            AssetsForLoading.Clear();
            if (onLoadAction != null)
                onLoadAction.Invoke();
        }

        public IEnumerator DownloadBundles(List<string> assetsList, Action onLoadAction)
        {
            int downloadedCount = 0;
            foreach (string bundleName in assetsList)
            {
                // Unlike the parameterless version, names are lower-cased first, progress is
                // measured against this list's count, and AssetsForLoading is left untouched.
                string assetBundleName = bundleName.ToLower();

                if (AssetBundles.ContainsKey(assetBundleName))
                    continue;

                while (!Caching.ready)
                {
                    yield return null;
                }
                string hash;
                if (!AssetBundleConfig.AssetBundles.TryGetValue(assetBundleName, out hash))
                {
                    Debug.LogError(string.Format("Asset bundle with id '{0}' wasn't found in config.", assetBundleName));
                    continue;
                }

                if (ErrorLoadingAssets.Contains(assetBundleName))
                {
                    ErrorLoadingAssets.Remove(assetBundleName);
                }

              

                var www = WWW.LoadFromCacheOrDownload(AssetBundleUrl + assetBundleName, Hash128.Parse(hash));
                yield return www;              
				
				downloadedCount++;
                LoadingNew.SetProgress(Mathf.RoundToInt(((float)downloadedCount / assetsList.Count) * 100));
                
				if (www.error != null)
                {
                    if (!ErrorLoadingAssets.Contains(assetBundleName))
                    {
                        ErrorLoadingAssets.Add(assetBundleName);
                    }

                    Debug.LogError("[DownloadBundles] AssetBundle " + assetBundleName + " Error " + www.error);
                    continue;
                }
                AssetBundles.Add(assetBundleName, www.assetBundle);

                www.Dispose();
            }

            if (onLoadAction != null)
                onLoadAction.Invoke();
        }

        /// <summary>
        /// Fetches one bundle without progress reporting and without skipping a bundle already
        /// held. A download error goes into ErrorLoadingAssets with no log entry, so the caller
        /// learns the outcome from that list or from AssetBundles.
        /// </summary>
        public IEnumerator DownloadBundle(string assetBundleName)
        {
            while (!Caching.ready)
            {
                yield return null;
            }
            string hash;
            if (!AssetBundleConfig.AssetBundles.TryGetValue(assetBundleName, out hash))
            {
                Debug.LogError(string.Format("Asset bundle with id '{0}' wasn't found in config.", assetBundleName));
                yield break;
            }

            if (ErrorLoadingAssets.Contains(assetBundleName))
            {
                ErrorLoadingAssets.Remove(assetBundleName);
            }

            var www = WWW.LoadFromCacheOrDownload(AssetBundleUrl + assetBundleName, Hash128.Parse(hash));
            yield return www;

            if (www.error != null)
            {
                if (!ErrorLoadingAssets.Contains(assetBundleName))
                {
                    ErrorLoadingAssets.Add(assetBundleName);
                }

                yield break;
            }
            AssetBundles.Add(assetBundleName, www.assetBundle);
            www.Dispose();          
        }

        /// <summary>
        /// Works through AssetsForLoading like DownloadBundles, but does not skip bundles already
        /// held, does not clear earlier failures first and reports no progress.
        /// </summary>
        public IEnumerator DownloadBundlesForMissionTest(Action onLoadAction)
        {
			int downloadedCount = 0;
            foreach (string assetBundleName in AssetsForLoading)
            {
                while (!Caching.ready)
                {
                    yield return null;
                }

                string hash;
                if (!AssetBundleConfig.AssetBundles.TryGetValue(assetBundleName, out hash))
                {
                    Debug.LogError(string.Format("Asset bundle with id '{0}' wasn't found in config.", assetBundleName));
                    continue;
                }

                var www = WWW.LoadFromCacheOrDownload(AssetBundleUrl + assetBundleName, Hash128.Parse(hash));
                yield return www;
                downloadedCount++;

                if (www.error != null)
                {
                    if (!ErrorLoadingAssets.Contains(assetBundleName))
                    {
                        ErrorLoadingAssets.Add(assetBundleName);
                    }

                    Debug.LogError("AssetBundle " + assetBundleName + " Error " + www.error);
                    continue;
                }
                AssetBundles.Add(assetBundleName, www.assetBundle);

                www.Dispose();
            }
            AssetsForLoading.Clear();
            if (onLoadAction != null)
                onLoadAction.Invoke();
        }
    }
}
