using System;
using System.Collections.Generic;
using System.Linq;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain
{
	/// <summary>
	/// The champions and the army offered for a boss attack. Any change to an item raises
	/// OnDataChanged once Initialize has run; an army pick beyond MaxSelectedCount is undone.
	/// </summary>
	public sealed class SelectArmyData
	{
		/// <summary>
		/// The same size as the champion's deck shown on the champion card.
		/// </summary>
		private const int MaxArmy = 15;

		public event Action<SelectArmyData> OnDataChanged;

		public SelectArmyData()
		{
			Champions = new List<SelectChampionData>();
			Army = new List<SelectArmyItemData>();
		}

		public List<SelectChampionData> Champions { get; private set; }

		public List<SelectArmyItemData> Army { get; private set; }

		public int MaxSelectedCount
		{
			get { return MaxArmy; }
		}

		public int SelectedArmyCount
		{
			get { return Army.Count(a => a.Selected); }
		}

		public void Initialize()
		{
			Champions.ForEach(c => c.OnDataChanged += champion => RaiseDataChanged());
			Army.ForEach(a => a.OnDataChanged += OnArmyItemChanged);
		}

		/// <summary>
		/// Selected items first, then the available ones, each group by damage from the highest.
		/// </summary>
		public void Sort()
		{
			var sorted = Army.OrderByDescending(a => a.Selected).ThenByDescending(a => a.Available).ThenByDescending(a => a.Damage).ToList();
			Army.Clear();
			Army.AddRange(sorted);
		}

		/// <summary>
		/// An attack needs an available champion selected and at least one guardian or spell.
		/// </summary>
		public bool AttackAvailable()
		{
			return Champions.Exists(c => c.Selected && c.Available) && SelectedArmyCount > 0;
		}

		private void OnArmyItemChanged(SelectArmyItemData item)
		{
			if (item.Selected && SelectedArmyCount > MaxSelectedCount)
			{
				item.Selected = false;
				return;
			}
			RaiseDataChanged();
		}

		private void RaiseDataChanged()
		{
			var handler = OnDataChanged;
			if (handler != null) handler(this);
		}
	}
}
