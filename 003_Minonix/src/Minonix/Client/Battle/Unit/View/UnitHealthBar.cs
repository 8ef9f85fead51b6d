/*
 * Unit HP bar that is parented above its unit, colored green on the left side and red on the
 * right, and tweened to the current percentage.
 */
using Minonix.Client.Battle.Type;
using UnityEngine;

namespace Minonix.Client.Battle.Unit.View
{
    /// <summary>
    /// Класс для инициализации HP бара юнита на поле битвы
    /// </summary>
    public class UnitHealthBar : HealthBar
    {
        [SerializeField]
        private tk2dUIProgressBar _progressBar;

        public override void UpdateVisual()
        {
            Go.to(_progressBar, AnimationTime, new GoTweenConfig().floatProp("Value", Percent).setEaseType(GoEaseType.Linear));
        }
        
        protected override void OnDispose()
        {
            // Stops any running tween from writing to the bar after disposal.
            Go.killAllTweensWithTarget(_progressBar);
        }

        protected override void OnInitalize(IUnitController unitController)
        {
            transform.SetParent(unitController.Transform);            
            Vector3 position = Vector3.zero;
            // Places the bar 0.25 above the height of the unit's view.
            position.y = unitController.View.Height + 0.25f;
            position.z = -0.5f;
            transform.localPosition = position;
            var isLeft = unitController.Model.BattleFieldSide == BattleFieldSide.Left;
            _progressBar.clippedSpriteBar.SetSprite(isLeft ? "pb_bg_health_green" : "pb_bg_health_red");
        }

        protected override void OnUpdateValue()
        {
            // The bar is shown only while the unit is hurt but still alive.
            _progressBar.gameObject.SetActive(CurrentValue < MaxValue && CurrentValue != 0);
        }
    }
}
