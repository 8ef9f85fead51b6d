/*
 * Adapts a scene helper to the IDataLoader interface. The constructor looks up the tagged helper
 * object once, and StartLoading forwards to it, handing this loader and the helper's error string
 * to the caller's callback.
 */
using System;
using Minonix.Client.Core.Services;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Core.Services {

	public class WwwDataLoader : IDataLoader {

		WwwDataLoaderHelper _helper;

		public WwwDataLoader () {

			GameObject helperGO = GameObject.FindGameObjectWithTag ("WwwDataLoaderHelper");

			if (helperGO == null) {
				Debug.LogError("Can't find WwwDataLoaderHelper.");
				return;
			}

			_helper = helperGO.GetComponent<WwwDataLoaderHelper>();

			if(_helper == null) {
				Debug.LogError("Not valid WwwDataLoaderHelper.");
			}

		}
	
		public void StartLoading(Action<IDataLoader, string> completeCallback) {

			_helper.StartLoading((errorStr)=>
				completeCallback(this, errorStr)
			);

		}

	}

}
