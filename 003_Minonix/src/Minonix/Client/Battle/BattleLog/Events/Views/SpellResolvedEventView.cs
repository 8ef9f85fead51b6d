/*
 * Shows a resolved spell in the battle log. A new TargetsView is instantiated under the content
 * and given the spell, an arrow direction and the targeted champions, guardians and spells, as the
 * skill view does but without choosing a holder.
 */
using Minonix.Client.Battle.BattleLog.Events.Models;
using JetBrains.Annotations;
using Minonix.Client.Battle.BattleLog.Events.Views.Targets;
using Minonix.Client.Common;
using UnityEngine;
using Minonix.Client.Common.Models;

namespace Minonix.Client.Battle.BattleLog.Events.Views
{
    public class SpellResolvedEventView : BaseEventView<SpellResolvedEventModel>
    {
        private const string TargetsViewPrefabPath = "DefaultResources/Prefabs/Battle/BattleLog/EventViews/TargetsView.prefab";

        public override void Init(SpellResolvedEventModel eventModel)
        {
            base.Init(eventModel);

            ClearContent();

            TargetsView sourcePrefab = HeroesAssetManager.Instance.GetAsset<TargetsView>(TargetsViewPrefabPath);
            TargetsView instance = HeroesAssetManager.Instantiate(sourcePrefab);
            instance.gameObject.name = sourcePrefab.name;
            instance.transform.SetParent(Content.transform, false);

            // CreateCard effects get a left-to-right arrow and all others right-to-left, the same
            // rule as resolved skills.
            TargetsView.ArrowType arrowType = eventModel.EffectType == EffectType.CreateCard
                ? TargetsView.ArrowType.FromLeftToRight
                : TargetsView.ArrowType.FromRightToLeft;

            instance.Init(eventModel.Spell, arrowType, eventModel.TargetChampions, eventModel.TargetGuardians, eventModel.TargetSpells);
        }
    }
}
