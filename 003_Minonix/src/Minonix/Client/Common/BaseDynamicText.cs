using System;
using UnityEngine;

namespace Minonix.Client.Common
{
    /// <summary>
    /// A number shown as text that counts from its shown value to a new Value over ChangeTime
    /// seconds, then raises EndValueChanged. The shown number is RoundingFunc of the running value
    /// (plain rounding by default), followed by Postfix.
    /// </summary>
    public abstract class BaseDynamicText : MonoBehaviour
    {
        private const float ScaleWhileChanging = 1.2f;

        [SerializeField]
        private float _changeTime = 1f;

        private int _value;
        private float _currentValue;
        private float _startValue;
        private float _elapsed;
        private bool _changing;
        private string _postfix = string.Empty;

        public event Action<BaseDynamicText> EndValueChanged;

        public abstract Color Color { get; set; }

        public Func<BaseDynamicText, float, int> RoundingFunc { get; set; }

        /// <summary>
        /// Seconds the count from the shown value to a new Value takes.
        /// </summary>
        public float ChangeTime
        {
            get { return _changeTime; }
            set { _changeTime = value; }
        }

        /// <summary>
        /// The text grows a little while it counts.
        /// </summary>
        public bool IsScaleChange { get; set; }

        public string Postfix
        {
            get { return _postfix; }
            set
            {
                _postfix = value ?? string.Empty;
                Show();
            }
        }

        /// <summary>
        /// Target value; setting it starts the count from the shown value.
        /// </summary>
        public int Value
        {
            get { return _value; }
            set
            {
                _value = value;
                _startValue = _currentValue;
                _elapsed = 0;
                _changing = true;
                if (IsScaleChange)
                {
                    transform.localScale = Vector3.one * ScaleWhileChanging;
                }
            }
        }

        /// <summary>
        /// The shown value; setting it shows the number at once, without counting.
        /// </summary>
        public float CurrentValue
        {
            get { return _currentValue; }
            set
            {
                _currentValue = value;
                _value = Mathf.RoundToInt(value);
                _changing = false;
                Show();
            }
        }

        /// <summary>
        /// How far the running count still has to go (target minus count start).
        /// </summary>
        public float CurrentDelta
        {
            get { return _value - _startValue; }
        }

        /// <summary>
        /// Resets the number to value: at once, or counting there when animated.
        /// </summary>
        public void Clear(int value, bool animated)
        {
            if (animated)
            {
                Value = value;
                return;
            }
            CurrentValue = value;
        }

        protected abstract void SetText(string text);

        protected virtual void Update()
        {
            if (!_changing)
            {
                return;
            }

            _elapsed += Time.deltaTime;
            float t = _changeTime > 0 ? Mathf.Clamp01(_elapsed / _changeTime) : 1f;
            _currentValue = Mathf.Lerp(_startValue, _value, t);
            Show();
            if (t < 1f)
            {
                return;
            }

            _changing = false;
            if (IsScaleChange)
            {
                transform.localScale = Vector3.one;
            }
            if (EndValueChanged != null)
            {
                EndValueChanged(this);
            }
        }

        private void Show()
        {
            int shown = RoundingFunc != null ? RoundingFunc(this, _currentValue) : Mathf.RoundToInt(_currentValue);
            SetText(shown + _postfix);
        }
    }
}
