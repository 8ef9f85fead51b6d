/*
 * Top row of a skills list that shows a champion's localized text, HP and a deck-size string given
 * by the caller.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using SmartLocalization.Editor;
using UnityEngine.UI;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
	public class SkillsListTopContentItem : BaseScrollViewItem
	{
		[SerializeField]
		private LocalizedText _skillText = default(LocalizedText);

		[SerializeField]
		private Text _hpText = default(Text);

		[SerializeField]
		private Text _deckText = default(Text);

		public void Init(GameChampion champion, string totalDeckSize)
		{
			// Champions not made from a unit use a description key, e.g. Identifier 4 gives
			// "champion_4_desc".
			if (!champion.IsFromUnit)
				_skillText.UpdateValue("champion_" + champion.Identifier + "_desc");
			else
			{
				var ids = champion.FullIdentifier.Split('-');
				// Example: FullIdentifier "7-3" gives "guardian_7_3_name"; an identifier without
				// exactly one dash leaves the text unchanged.
				if (ids.Length == 2)
					_skillText.UpdateValue("guardian_" + ids[0] + "_" + ids[1] + "_name");
			}

			_hpText.text = champion.StatsInfo.Hp.ToString();
			_deckText.text = totalDeckSize;
		}
	}
}
