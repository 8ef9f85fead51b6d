/*
 * Keeps one persistent scene object that owns the social network context. The first instance
 * creates the context and dispatches SocialEvent.INIT with the Facebook app id, and later
 * instances destroy their own component. INIT is dispatched again each time the application
 * resumes from pause.
 */
using UnityEngine;
using strange.extensions.context.impl;
using Minonix.Client.SocialNetwork.Data;
using Minonix.Client.Core;

namespace Minonix.Client.SocialNetwork
{
	public class SocialBootstrap : ContextView
	{
		public SocialBootstrap()
		{

		}

		public static SocialBootstrap Instance { get; private set; }
		public SocialNetworkContext SocialNetworkContext { get { return (SocialNetworkContext)context; } }

		void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(gameObject);
				context = new SocialNetworkContext(this);
				SocialNetworkContext.dispatcher.Dispatch(SocialEvent.INIT, AppId);
			}
			else
			{
				Destroy(this);
			}
		}

		void OnApplicationPause(bool pauseStatus)
		{
			if (!pauseStatus)
			{
				SocialNetworkContext.dispatcher.Dispatch(SocialEvent.INIT, AppId);
			}
		}

		string AppId
		{
			get
			{
				if (string.IsNullOrEmpty(_appId)) {
					_appId = App.Instance.FacebookAppId;
				}

				return _appId;
			
			}
		}

		private string _appId;
	}
}
