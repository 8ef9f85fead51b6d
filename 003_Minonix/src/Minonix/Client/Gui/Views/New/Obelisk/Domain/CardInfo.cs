/*
 * Mutable holder for a GameUnit, a GameSpell and a Collected flag, with no rule here tying them
 * together.
 */
using Minonix.Client.Common.Models;

namespace Minonix.Client.Gui.Views.New.Obelisk.Domain
{
	public sealed class CardInfo
	{
		public GameUnit GameUnit { get; set; }

		public GameSpell GameSpell { get; set; }

		public bool Collected { get; set; }
	}
}
