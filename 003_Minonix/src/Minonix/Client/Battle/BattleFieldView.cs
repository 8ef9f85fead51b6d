/*
 * Moves and scales battlefield units, either at once or with tweens, and plays the grow-in
 * animation for newly created units.
 */
using UnityEngine;

namespace Minonix.Client.Battle
{
	public class BattleFieldView : MonoBehaviour
    {
        private const float TweenParametersMoveTime = 0.5f;
        private const float TweenParametersCreateTime = 0.5f;
        private const GoEaseType TweenParametersMoveType = GoEaseType.ExpoOut;
        private const GoEaseType TweenParametersCreateType = GoEaseType.BackOut;

        /// <summary>
        /// Without isInstant, runs two tweens of 0.5 s with ExpoOut in parallel: one on local
        /// position and one on the unit's CharacterScale.
        /// </summary>
        public void TweenUnitToPosition(Unit.IUnitController unit, Vector3 unitPosition, float scale, bool isInstant = false)
        {
            if(unit == null)
                return;

            if (isInstant)
            {
                unit.Transform.localPosition = unitPosition;
                unit.View.CharacterScale = scale;

                return;
            }

            Go.to(unit.Transform.transform, TweenParametersMoveTime, new GoTweenConfig()
            .localPosition(unitPosition, false)
            .setEaseType(TweenParametersMoveType));

            // This tween finds CharacterScale by its name string, so renaming that property breaks
            // it.
            Go.to(unit, TweenParametersMoveTime, new GoTweenConfig()
            .floatProp("CharacterScale", scale, false)
            .setEaseType(TweenParametersMoveType));
        }

        public void OnCreateUnit(Unit.IUnitController unitController)
        {
            // Go.from animates from a zero scale back to the unit's current scale, with BackOut
            // overshoot.
            Go.from(unitController.Transform, TweenParametersCreateTime, new GoTweenConfig()
            .scale(Vector3.zero, false)
            .setEaseType(TweenParametersCreateType));

        }
	}
}
