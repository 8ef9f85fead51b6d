using Minonix.Client.Battle.Type;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Battle.AttackEffects
{
    /// <summary>
    /// Plays the hit effect of an attack on its target: one prefab per attack type of the
    /// attacker's guardian (champions strike as Slash), with a critical variant, turned to face
    /// away from the attacker's side.
    /// </summary>
    public static class AttackEffectsManager
    {
        private const string EffectsPath = "DefaultResources/Prefabs/Battle/AttackEffects/";

        public static void Play(IUnitController attacker, IUnitController target, bool isCritical)
        {
            var gameUnit = attacker.Model.GameUnit;
            var attackType = gameUnit != null && gameUnit.CurrentEvolve != null ? gameUnit.CurrentEvolve.AttackType : UnitAttackType.Slash;

            var prefab = HeroesAssetManager.Instance.GetAsset<AttackEffect>(EffectsPath + attackType + (isCritical ? "Critical" : string.Empty) + ".prefab");
            if (prefab == null)
                return;

            var effect = HeroesAssetManager.Instantiate(prefab);
            effect.transform.position = target.Transform.position + new Vector3(0, target.View.Height * 0.5f, -1f);
            MirrorEffect(effect.transform, attacker.Model.BattleFieldSide == BattleFieldSide.Left);
            effect.Play();
        }

        /// <summary>
        /// Effects are drawn for an attack from the left; one from the right is mirrored on x.
        /// </summary>
        public static void MirrorEffect(Transform effect, bool fromLeft)
        {
            var scale = effect.localScale;
            scale.x = fromLeft ? Mathf.Abs(scale.x) : -Mathf.Abs(scale.x);
            effect.localScale = scale;
        }
    }
}
