/*
 * Base class for unit HP bars. Initialize reads the maximum and current HP from the unit's model
 * and subscribes to its HP changes. Each change is stored and then handed to the subclass through
 * OnUpdateValue. Subclasses draw the bar in UpdateVisual, using the clamped Percent and
 * AnimationTime.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Battle.Unit.View
{

    /// <summary>
    /// Класс для инициализации HP бара юнита на поле битвы
    /// </summary>
    public abstract class HealthBar : MonoBehaviour, IDisposable
    {
        private const float DefaultAnimationTime = 0.3f;
        
        private IUnitController _unitController;
        private int _currentValue;

        public abstract void UpdateVisual();
        protected abstract void OnDispose();
        protected abstract void OnInitalize(IUnitController unitController);
        protected abstract void OnUpdateValue();

        public int MaxValue { get; private set; }

        /// <summary>
        /// Setting this calls OnUpdateValue. InitializeValue writes the field directly to skip that
        /// call.
        /// </summary>
        protected int CurrentValue
        {
            get { return _currentValue; }
            private set
            {
                _currentValue = value;
                OnUpdateValue();
            }
        }

        protected float Percent
        {
            get
            {
                var percent = _currentValue / (float)MaxValue;
                // The 0.01 floor keeps a sliver of the bar visible. For example, 0 of 200 HP gives
                // 0.01, and 50 of 200 gives 0.25.
                percent = Mathf.Clamp(percent, 0.01f, 1f);
                return percent;
            }
        }

        protected float AnimationTime
        {
            get
            {
                // While reconnecting, bars jump to their values without tweening.
                if (BattleGame.Instance.Reconnect)
                {
                    return 0;
                }

                return DefaultAnimationTime;
            }
        }

        public void Initialize(IUnitController unitController)
        {
            // MaxValue is set before OnInitalize so subclasses can size from it. CurrentValue is
            // set afterwards so that OnUpdateValue sees their setup.
            MaxValue = unitController.Model.MaxHp;
            OnInitalize(unitController);
            CurrentValue = unitController.Model.CurrentHp;
            _unitController = unitController;
            _unitController.Model.OnHpChanged += OnHpChanged;
        }

        public void InitializeValue(int currentValue)
        {
            _currentValue = currentValue;
            OnInitializeValue();
        }

        public void Dispose()
        {
            // This is null when Initialize never ran.
            if (_unitController != null)
            {
                _unitController.Model.OnHpChanged -= OnHpChanged;
            }

            OnDispose();
        }

        protected virtual void OnInitializeValue()
        {
        }

        private void OnHpChanged(int health)
        {
            CurrentValue = health;
        }
    }
}
