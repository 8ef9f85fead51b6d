/*
 * Champion carousel for the army selection screen. Initialize builds one view per
 * SelectChampionData from the factory, in list order, so carousel page indices line up with
 * _champions, and then opens on the champion flagged Selected. When a swipe animation ends, the
 * Selected flags are rewritten so that only the current page's champion is marked.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Core.Pool;
using Minonix.Client.Gui.Widgets.Carousel;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using JetBrains.Annotations;
using Newtonsoft.Json.Utilities;
using UnityEngine;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
	public sealed class ChampionSelector : CarouselView
	{
		private List<SelectChampionView> _championViews;
		private List<SelectChampionData> _champions;

		[UsedImplicitly]
		private void Awake()
		{
			_championViews = new List<SelectChampionView>();
		}

		public GameChampion SelectedChampion
		{
			// Valid only after Initialize has set _champions.
			get { return _champions[CurrentPage].Champion; }
		}

		public void Initialize(ISelectArmyFactory factory, List<SelectChampionData> champions)
		{
			_champions = champions;

			ClearItems();
			for (int i = 0; i < champions.Count; i++)
			{
				var view = factory.GetChampionView();
				view.Init(champions[i]);
				_championViews.Add(view);
				AddExistingItem(view.transform);
			}

			Scale();

			var current = champions.FindIndex(champion => champion.Selected);
			SetPage(current, false);
		}

		protected override void OnAnimationComplete(AbstractGoTween tween)
		{
			base.OnAnimationComplete(tween);

			// Clearing every flag first keeps a single selection; each assignment raises that
			// item's OnDataChanged.
			_champions.ForEach(c => c.Selected = false);
			_champions[CurrentPage].Selected = true;
		}

		private void ClearItems()
		{
			for (int i = 0; i < _championViews.Count; i++)
			{
				Destroy(_championViews[i].gameObject);
			}

			Items.Clear();
			_championViews.Clear();
		}
	}
}
