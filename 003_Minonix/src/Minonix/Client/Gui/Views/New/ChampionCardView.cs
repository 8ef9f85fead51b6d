/*
 * Scroll list item that shows a champion's small icon with its deck size and health. Awake builds
 * the icon under the optional parent transform. Init sets the identity, deck size and base Hp, and
 * the setters update those texts afterwards.
 */
namespace Minonix.Client.Gui.Views.New
{
	using Minonix.Client.Common.Models;
	using Minonix.Client.Gui.Views.Champions;
	using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
	using JetBrains.Annotations;
	using global::Scripts.Factory;
	using UnityEngine;

	public class ChampionCardView : BaseScrollViewItem
	{
		[SerializeField, UsedImplicitly]
		private Transform _parenTransform;

		private SmallChampionIconView _championIconView;
		private int _totalDeckSize;


		public GameChampion Champion { get; private set; }
		
		public void Init(GameChampion champion, int totalDeckSize = 0)
		{
			Champion = champion;
			_totalDeckSize = totalDeckSize;
			
			// Champion is stored even when null, but in that case the icon is left as it was.
			if (champion == null) return;

			if (!champion.IsFromUnit)
			{
				_championIconView.Init(champion.Identifier);
			}
			else
			{
				_championIconView.Init(champion.Identifier, champion.FullIdentifier);
			}
			_championIconView.SetDeckSize(totalDeckSize.ToString());
			_championIconView.SetHealth(champion.StatsInfo.Hp.ToString());
		}

		public void SetDeckSize(int count)
		{
			// Shows a count over the total given to Init; a count of 7 with a total of 20 shows
			// "7/20".
			_championIconView.SetDeckSize(count + "/" + _totalDeckSize);
		}

		public void SetDeckSize(string deckSize)
		{
			_championIconView.SetDeckSize(deckSize);
		}

		public void SetCurrentHp(int hp)
		{
			_championIconView.SetHealth(hp.ToString());
		}


		protected override void Awake()
		{
			base.Awake();
			var factory = new ChampionFactory();

			_championIconView = factory.GetSmallChampionIconView();
			// Falls back to this item's own transform when no parent is set.
			_championIconView.transform.SetParent(_parenTransform ?? transform);
			_championIconView.transform.localPosition = Vector3.zero;
			_championIconView.transform.localScale = Vector3.one;
		}
	}
}
