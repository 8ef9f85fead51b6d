/*
 * Serialized name, portrait, faction and level UI references for a champion team entry, with no
 * behaviour of its own.
 */
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views
{
	using global::Scripts.Common;
	using UnityEngine;

	public class ChampionTeamView : View
	{
		[SerializeField]
		private Text _name;

		[SerializeField]
		private Image _image;

		[SerializeField]
		private Image _factionImage;

		[SerializeField]
		private Text _level;
	}
}
