/*
 * Loads asset bundles from an Android expansion (OBB) file, or from a local folder in the editor,
 * as a queued action, and then deletes that source. OnExecute returns at once if App already flags
 * OBB files as loaded. Otherwise it resolves a URL through GetObbDownloadPath, which wraps
 * GetObbPath, and hands it to LoadBundles. LoadBundles downloads the bundle config and then the
 * bundles listed in the obbBundles resource. Success and failure callbacks alike are Complete, and
 * OnComplete sets the flag and calls RemoveObb.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Minonix.Client.Utils.ActionQueue;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using UnityEngine;
using Action = Minonix.Client.Utils.ActionQueue.Action;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Actions
{
    public class LoadBundlesFromObbAction : Action
    {
        public LoadBundlesFromObbAction() : base(null)
        {
        }

        public LoadBundlesFromObbAction(Action<float> progressChanged)
            : base(progressChanged)
        {
        }

        protected override void OnExecute()
        {
            // Once the flag is set, later runs skip loading entirely.
            if (App.Instance.ObbFilesLoaded)
            {
                Complete();
                return;
            }

            string pathToObb = GetObbDownloadPath();

            // A null URL means no OBB was found, or the platform is neither the editor nor
            // Android. The action still completes in that case.
            if (pathToObb != null)
                LoadBundles(pathToObb);
            else
            {
                LogService.Log(this, LogType.Loading, "No obb file was found.");
                Complete();
            }
        }

        /// <summary>
        /// Sets the flag checked at the start of OnExecute, then deletes the OBB source.
        /// </summary>
        protected override void OnComplete()
        {
            App.Instance.ObbFilesLoaded = true;
            RemoveObb();
        }

        private void LoadBundles(string obbPath)
        {
            var textAsset = Resources.Load<TextAsset>("obbBundles");
            // Splits the resource text on CRLF only, one bundle name per line. For example,
            // "A\r\nB" gives "A" and "B".
            string[] tmpBundleList = Regex.Split(textAsset.text, "\r\n");

            var assetList = new List<string>();

            // Names are lowercased before they are requested, so "Heroes" becomes "heroes".
            for (int i = 0; i < tmpBundleList.Length; ++i)
                assetList.Add(tmpBundleList[i].ToLower());

            var assetManager = HeroesAssetManager.Instance;
            // Points the shared asset manager at the OBB URL, so later downloads through it use
            // that location until it is changed again.
            assetManager.AssetBundleUrl = obbPath;

            // The config must arrive first, because its success callback starts the bundle
            // download. A config failure, and both Complete arguments of DownloadBundles, end the
            // action.
            assetManager.DownloadAssetBundleConfig(
                () => 
                {
                    assetManager.DownloadBundles(assetList,
                        Complete, Complete, OnProgressChanged);
                }, Complete);
        }

        /// <summary>
        /// Deletes the raw OBB path, recursively if it is a directory as in the editor, or
        /// otherwise as a single file. Any error is logged as a warning and ignored.
        /// </summary>
        private void RemoveObb()
        {
            string pathToObb = GetObbPath();

            if (pathToObb == null)
                return;

            try
            {
                FileAttributes attr = File.GetAttributes(pathToObb);

                if ((attr & FileAttributes.Directory) == FileAttributes.Directory)
                    Directory.Delete(pathToObb, true);
                else
                    File.Delete(pathToObb);

                LogService.Log(this, LogType.Loading, "Obb file was removed");
            }
            catch(Exception e)
            {
                LogService.Warning(this, LogType.Loading, "Can't remove obb file: {0}"
                    , new object[] { e.Message });
            }
        }

        private string GetObbDownloadPath()
        {
            var pathToObb = GetObbPath();

            if (pathToObb == null)
                return null;

            if (Application.isEditor)
                return @"file://" + Application.dataPath +
                    "/../" + pathToObb + "/";
            else if (Application.platform == RuntimePlatform.Android)
                return @"jar:file://" + pathToObb + "!/";

            return null;
        }

        private string GetObbPath()
        {
            // In the editor the OBB is a folder relative to the working directory, and null is
            // returned if that folder does not exist.
            if (Application.isEditor)
            {
                string obbDir = @"..\AssetBundles\Obb\main.3462.com.braredex.heroes";
                if (!Directory.Exists(obbDir))
                {
                    LogService.Log(this
                        , LogType.Loading
                        , "No directory: " + obbDir);
                    return null;
                }

                return obbDir;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                // Android needs the expansion root before it can find the main OBB. A failure
                // inside the root is logged, and any Android case that does not return also logs
                // the second warning, even when the root was found.
                string rootPath = GooglePlayDownloader.GetExpansionFilePath();
                if (!string.IsNullOrEmpty(rootPath))
                {
                    try
                    {
                        string path = GooglePlayDownloader.GetMainOBBPath(rootPath);
                        if (!string.IsNullOrEmpty(path))
                            return path;
                    }
                    catch (Exception)
                    {
                        LogService.Warning(this
                            , LogType.Loading
                            , "Can't get main obb path: {0}"
                            , new object[] { rootPath });
                    }
                }

                LogService.Warning(this
                    , LogType.Loading
                    , "Can't get expansion file path");
            }

            return null;
        }
    }
}
