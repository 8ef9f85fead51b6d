/*
 * Battle-log card for a champion. Awake builds a big champion icon view through ChampionFactory
 * and attaches it at the card's origin. Init points that icon at the champion, and
 * ShowSkillDescription fills a localized skill text and reveals its background. Init depends on
 * Awake having created the icon first.
 */
using Minonix.Client.Gui.Views.Champions;
using JetBrains.Annotations;
using Motor.Model;
using Scripts.Factory;
using SmartLocalization.Editor;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views.Cards
{
	[System.Serializable]
	public class ChampionCardSettings
	{
		[SerializeField]
		[UsedImplicitly]
		private LocalizedText _skillDescription;

		[SerializeField]
		[UsedImplicitly]
		private tk2dBaseSprite _skillDescriptionBg;

		public LocalizedText SkillDescription
		{
			get
			{
				return _skillDescription;
			}
		}

		public tk2dBaseSprite SkillDescriptionBg
		{
			get
			{
				return _skillDescriptionBg;
			}
		}
	}

	public class ChampionCardView : BaseCardView
	{
		[SerializeField]
		[UsedImplicitly]
		private ChampionCardSettings _championCardSettings;
		private BigChampionIconView _championIconView;

		[UsedImplicitly]
		private void Awake()
		{
			var factory = new ChampionFactory();
			_championIconView = factory.GetBigChampionIconView();
			// Zero local position and unit local scale put the icon at the card's origin at the
			// card's own scale.
			_championIconView.transform.parent = transform;
			_championIconView.transform.localPosition = Vector3.zero;
			_championIconView.transform.localScale = Vector3.one;
		}
		
		public void Init(Minonix.Client.Common.Models.GameChampion champion)
		{
			// A champion coming from a unit is identified by FullIdentifier; others use
			// Identifier.
			if (!champion.IsFromUnit)
				_championIconView.Init(champion.Identifier);
			else
				_championIconView.Init(champion.FullIdentifier);

			// For these two identifiers the DragonBone unit is drawn at half scale; the null
			// checks skip this when the icon has no such unit.
			if (champion.Identifier == 101 || champion.Identifier == 102)
			{
				if (_championIconView != null && _championIconView.DragonBoneUnit != null)
				{
					_championIconView.DragonBoneUnit.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				}
			}
		}
		
		public void ShowSkillDescription(Skill skill)
		{
			// The localization key is built from the skill id; for example, Id 7 gives
			// "skill_7_desc". Nothing here hides the background again.
			_championCardSettings.SkillDescription.UpdateValue("skill_" + skill.Id + "_desc");
			_championCardSettings.SkillDescriptionBg.gameObject.SetActive(true);
		}
	}
}
