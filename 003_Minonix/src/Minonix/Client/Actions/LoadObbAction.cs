/*
 * Unity queue action that, on Android, finds the expansion storage directory and the main OBB
 * path, and asks the downloader to fetch the OBB when no main OBB path is found. Every branch of
 * OnExecute calls Complete, including both warning exits and the caught exception. So the action
 * finishes whether or not the OBB was present, and it does not wait for a fetch.
 */
using System;
using System.Collections;
using Minonix.Client.Core.Singleton;
using Assets.Scripts.Common;
using Minonix.Client.Utils.ActionQueue;
using UnityEngine;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Actions
{
	public class LoadObbAction : Minonix.Client.Utils.ActionQueue.Action
	{
		private string _mainPath;
		private string _expPath;
		private bool _downloadStarted;

		public LoadObbAction() : base(null) { }
		public LoadObbAction(Action<float> progressChanged) : base(progressChanged)
		{
		}

		protected override void OnExecute()
		{
			// Other platforms have no expansion files, so the action completes at once after a
			// warning.
			if (!GooglePlayDownloader.RunningOnAndroid())
			{
				LogService.Warning(this, LogType.Loading, "Use GooglePlayDownloader only on Android device!");
				Complete();
				return;
			}

			// An empty result means external storage is unavailable, and the main OBB lookup below
			// needs this directory.
			_expPath = GooglePlayDownloader.GetExpansionFilePath();
			if (string.IsNullOrEmpty(_expPath))
			{
				LogService.Warning(this, LogType.Loading, "External storage is not available!");
				Complete();
				return;
			}

			try
			{
				_mainPath = GooglePlayDownloader.GetMainOBBPath(_expPath);
				// A non-empty main path means the OBB is already on the device, so nothing is
				// fetched.
				if (!string.IsNullOrEmpty(_mainPath))
				{
					Complete();
					return;
				}

				// Complete follows FetchOBB directly, so the queue moves on while the fetch runs.
				GooglePlayDownloader.FetchOBB();
				Complete();
			}
			catch (Exception)
			{
				LogService.Error(this, LogType.Loading, "Can't get main obb path: {0}", _expPath);
				Complete();
			}
		}

		protected override void OnDestroy()
		{
			MonoSingleton<GlobalCoroutineRunner>.Instance.StopCoroutine(LoadObb());
		}

		private IEnumerator LoadObb()
		{
			string mainPath;
			do
			{
				yield return new WaitForSeconds(0.5f);
				mainPath = GooglePlayDownloader.GetMainOBBPath(_expPath);
			} while (string.IsNullOrEmpty(mainPath));

			if (_downloadStarted) yield break;
			_downloadStarted = true;
			var uri = "file://" + mainPath;
			LogService.Warning(this, LogType.Loading, "Downloading obb: {0}", uri);
			var www = WWW.LoadFromCacheOrDownload(uri, 0);
			yield return www;
			if (www.error != null)
			{
				LogService.Warning(this, LogType.Loading, "wwww error: {0}", www.error);
			}
			else
			{
				www.Dispose();
				Complete();
			}
		}
	}
}
