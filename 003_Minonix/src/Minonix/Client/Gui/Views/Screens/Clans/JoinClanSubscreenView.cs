/*
 * Clan search tab. OnApplyModel clears the query and loads recommended clans for the current
 * character. The search button trims the query and calls FindClans, or falls back to the
 * recommended list when the query is empty. A preloader built in Awake is shown for each request
 * and hidden in both callbacks, results replace the list, and errors are only logged. Clicking a
 * list item passes its ClanInfo on through SelectClanSignal.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Client.Network;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Protocol.Statistics;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Gui.Views.Screens.Clans
{
	public class JoinClanSubscreenView : View
	{
		[SerializeField] [UsedImplicitly]
		private InputField _queryInputField;
		[SerializeField] [UsedImplicitly]
		private tk2dUIItem _searchButton;
		[SerializeField] [UsedImplicitly]
		private ClansListView _clansListView;
		[SerializeField] [UsedImplicitly]
		private Transform _preloaderContainer;

		private GameObject _preloader;
		/// <summary>
		/// Created inline, so listeners can attach as soon as the view exists.
		/// </summary>
		public Signal<global::Motor.Protocol.Statistics.ClanInfo> SelectClanSignal = new Signal<global::Motor.Protocol.Statistics.ClanInfo>();

		[Inject]
		public IServerStatistics ServerStatistics { get; set; }

		[Inject]
		public IApp App { get; set; }
		
		public void OnApplyModel()
		{
			_queryInputField.text = string.Empty;
			LoadRecommendedClans();
		}

        /// <summary>
        /// The preloader prefab is instantiated once, parented to its container at zero local
        /// position and kept hidden until a request starts.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            var hourglass = HeroesAssetManager.Instance.GetAsset<GameObject>("UI/View/Common/Preloader.prefab");
            _preloader = (GameObject)Instantiate(hourglass);
            _preloader.transform.SetParent(_preloaderContainer, false);
            _preloader.transform.localPosition = Vector3.zero;
            _preloader.gameObject.SetActive(false);
        }

        protected override void Start()
		{
			base.Start();
			_searchButton.OnClick += SearchButtonClickHandler;
			_clansListView.ItemClicked += ClansListViewOnItemClicked;

			// The query shares the clan title length limit.
			_queryInputField.characterLimit = App.Settings.ClanSettings.TitleMaxLength;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			_searchButton.OnClick -= SearchButtonClickHandler;
			_clansListView.ItemClicked -= ClansListViewOnItemClicked;
		}

		private void LoadRecommendedClans()
		{
            // Hidden again in both the success and error callbacks.
            _preloader.gameObject.SetActive(true);
			ServerStatistics.GetRecommendedClans(App.UserData.CharacterId,
				delegate(List<global::Motor.Protocol.Statistics.ClanInfo> clans)
				{
				    _preloader.gameObject.SetActive(false);
					_clansListView.Init(clans);
				},
				delegate(string errorMsg)
				{
					// On error the list keeps whatever it showed before.
					LogService.Error(this, LogType.Clans, "recommended clans request failed: {0}", errorMsg);
                    _preloader.gameObject.SetActive(false);
				});
		}

		private void ClansListViewOnItemClicked(ClanItem clanItem)
		{
			SelectClanSignal.Dispatch(clanItem.ClanInfo);
		}

		private void SearchButtonClickHandler()
		{
			string query = _queryInputField.text.Trim();

			// A whitespace-only query such as "   " trims to empty and reloads the recommended
			// clans.
			if ( query.Length > 0 ) {
			    _preloader.gameObject.SetActive(true);
				ServerStatistics.FindClans(query,
					delegate(List<global::Motor.Protocol.Statistics.ClanInfo> clans)
					{
                        _preloader.gameObject.SetActive(false);
						_clansListView.Init(clans);
					},
					delegate(string errorMsg)
					{
					    _preloader.gameObject.SetActive(false);
						LogService.Error(this, LogType.Clans, "clan search request failed: {0}", errorMsg);
					});
			}
			else {
				LoadRecommendedClans();
			}
		}
	}
}
