/*
 * Selection models for army cards: a shared base holds identity, rarity, damage and a selection
 * flag; guardian data adds a level and an evolve index, and spell data adds nothing.
 */
using System;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using JetBrains.Annotations;
using Motor.Shared;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain
{
	public abstract class SelectArmyItemData
	{
		private bool _selected;

		public event Action<SelectArmyItemData> OnDataChanged;

		public ObjectId ObjectId { get; set; }

		public int Id { get; set; }

		public string EvolveIdentifier { get; set; }

		public int Rarity { get; set; }

		public string RarityType { get; set; }


		public int Damage { get; set; }

		public string Name { get; set; }

		public bool Selected
		{
			get
			{
				return _selected;
			}
			set
			{
				// An unavailable item can never be selected: the flag is forced to false and no
				// OnDataChanged is raised. Available must therefore be set before Selected.
				if (Available)
				{
					_selected = value;
					// Raised on every accepted set, even when the value does not change.
					if (OnDataChanged != null)
					{
						OnDataChanged(this);
					}
				}
				else
				{
					_selected = false;
				}
			}
		}

		public bool Available { get; set; }
	}

	public sealed class SelectGuardianData : SelectArmyItemData
	{
		public int Level { get; set; }

		public int EvolveId { get; set; }
	}

	public sealed class SelectSpellData : SelectArmyItemData
	{
	}
}
