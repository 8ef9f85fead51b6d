/*
 * Scroll-list row whose Init sets its localized text to "skillEffect_" plus the skill id, e.g.
 * "skillEffect_12".
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
	public class SkillsListEffectsTitleItem : BaseScrollViewItem
	{
		[SerializeField]
		private LocalizedText _skillText = default(LocalizedText);

		public void Init(int skillId)
		{
			_skillText.UpdateValue("skillEffect_" + skillId);
		}
	}
}
