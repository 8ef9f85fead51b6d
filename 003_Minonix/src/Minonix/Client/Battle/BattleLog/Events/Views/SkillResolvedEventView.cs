/*
 * Shows a resolved skill in the battle log by building a fresh TargetsView under the content. The
 * TargetsView gets the skill holder, the skill, an arrow direction and the targeted champions,
 * guardians and spells. A guardian holder takes precedence over a champion holder. With neither
 * holder, an error is logged and the targets view is left uninitialized.
 */
using Minonix.Client.Battle.BattleLog.Events.Models;
using JetBrains.Annotations;
using Minonix.Client.Battle.BattleLog.Events.Views.Targets;
using Minonix.Client.Common;
using Minonix.Utils.Logger;
using Minonix.Core.Logger;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Battle.BattleLog.Events.Views
{
    public class SkillResolvedEventView : BaseEventView<SkillResolvedEventModel>
    {
        private const string TargetsViewPrefabPath = "DefaultResources/Prefabs/Battle/BattleLog/EventViews/TargetsView.prefab";

        public override void Init(SkillResolvedEventModel eventModel)
        {
            base.Init(eventModel);
            
            // This runs before the new TargetsView is added, because the factory reuses this view
            // for every skill event.
            ClearContent();

            TargetsView sourcePrefab = HeroesAssetManager.Instance.GetAsset<TargetsView>(TargetsViewPrefabPath);
            TargetsView instance = HeroesAssetManager.Instantiate(sourcePrefab);
            instance.gameObject.name = sourcePrefab.name;
            instance.transform.SetParent(Content.transform, false);

            // Only CreateCard effects point the arrow left to right; every other effect points it
            // right to left.
            TargetsView.ArrowType arrowType = eventModel.EffectType == EffectType.CreateCard
                ? TargetsView.ArrowType.FromLeftToRight
                : TargetsView.ArrowType.FromRightToLeft;

            if (eventModel.GuardianSkillHolder != null)
            {
                instance.Init(eventModel.GuardianSkillHolder, eventModel.Skill, arrowType, eventModel.TargetChampions, eventModel.TargetGuardians, eventModel.TargetSpells);
            }
            else if(eventModel.ChampionSkillHolder != null)
            {
                instance.Init(eventModel.ChampionSkillHolder, eventModel.Skill, arrowType, eventModel.TargetChampions, eventModel.TargetGuardians, eventModel.TargetSpells);
            }
            else
            {
                LogService.Error(this, LogType.BattleLog, "SkillHolder is null");
            }
        }
    }
}
