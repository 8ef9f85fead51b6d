/*
 * Runs one web request as a coroutine on this component's GameObject. When the request finishes,
 * it passes the request's error string to the callback; that string is null when there was no
 * error.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Minonix.Client.Core.Services {
	
	public class WwwDataLoaderHelper : MonoBehaviour {
		
		public WwwDataLoaderHelper() {}
		
		public void StartLoading(Action<string> completeCallback) {
			StartCoroutine(Loading(completeCallback));
		}
		
		IEnumerator Loading(Action<string> completeCallback) {
			
			WWW www = new WWW("http://data-server.example/vk/dev/BattleTest/BattleInit/9");
			
			yield return www;
			
			completeCallback(www.error);
		}
		
	}
	
}
