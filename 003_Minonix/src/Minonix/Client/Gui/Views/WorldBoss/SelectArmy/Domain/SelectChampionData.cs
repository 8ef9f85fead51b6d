/*
 * Selection model for one champion. Unlike army items, Selected and Available are independent
 * here, and setting either one raises OnDataChanged even when the value is unchanged.
 */
using System;
using Minonix.Client.Common.Models;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain
{
	public sealed class SelectChampionData
	{
		private bool _selected;
		private bool _available;

		public event Action<SelectChampionData> OnDataChanged;

		public GameChampion Champion { get; set; }

		public int Health { get; set; }

		public string DeckSize { get; set; }

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				_selected = value;
				if (OnDataChanged != null)
				{
					OnDataChanged(this);
				}
			}
		}

		public bool Available
		{
			get
			{
				return _available;
			}
			set
			{
				_available = value;
				if (OnDataChanged != null)
				{
					OnDataChanged(this);
				}
			}
		}
	}
}
