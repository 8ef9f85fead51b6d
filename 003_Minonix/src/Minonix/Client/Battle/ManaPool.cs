/*
 * Keeps the player's mana per color in two arrays indexed by the ColorType enum order: the pool,
 * held in 0..12, and a pending buffer. ChangeBuffer adds pending gains and shows them in each
 * color's buffer text. FillFromBuffer moves those gains into the pool, zeroes the buffer and
 * raises FilledFromBuffer with the amounts moved. ShowManaCost only displays a negative preview
 * and changes neither array. Counters are matched to colors by their Color field, not by array
 * order. Show and Hide slide the content between its starting local position and the origin using
 * configs built in Start, so Start must have run first.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common;
using Minonix.Client.Core;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Shared.Enums;
using UnityEngine;

namespace Minonix.Client.Battle
{
    /// <summary>
    /// Local mana collection.
    /// </summary>
    public class ManaPool : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// Upper bound for each color's pool. A pool of 10 plus a gain of 5 ends at 12.
        /// </summary>
        private const int ManaLimit = 12;

        [SerializeField]
        [UsedImplicitly]
        private Transform _content;

        [SerializeField]
        [UsedImplicitly]
        private ManaCounter[] _counters;

        /// <summary>
        /// Index i in _pool and _buffer refers to _colors[i]. Both arrays have four slots.
        /// </summary>
        private readonly ColorType[] _colors = (ColorType[]) Enum.GetValues(typeof(ColorType));
        private readonly int[] _pool = new int[4];
        /// <summary>
        /// Pending mana not yet in the pool. GetAmount counts it and FillFromBuffer moves it.
        /// </summary>
        private readonly int[] _buffer = new int[4];

        private Vector3 _hiddenPos;
        private GoTweenConfig _showTweenConfig;
        private GoTweenConfig _hideTweenConfig;
        /// <summary>
        /// True only while the show tween runs. A second Show during that time does nothing, and
        /// Hide uses the flag to skip its delay.
        /// </summary>
        private bool _isShowing;

        #endregion

        #region Events

        public event Action<KeyValuePair<ColorType, int>[]> FilledFromBuffer;

        #endregion

        #region Methods

        /// <summary>
        /// Show animation.
        /// </summary>
        public void Show()
        {
            if (_isShowing)
                return;

            _isShowing = true;

            Go.killAllTweensWithTarget(_content);
            Go.to(_content, 0.2f, _showTweenConfig).setOnCompleteHandler(tween => { _isShowing = false; });
        }
        
        /// <summary>
        /// Hide animation.
        /// </summary>
        public void Hide(float delay = 0.3f)
        {
            HideBuffers();

            // If Hide interrupts a running show, it hides at once; otherwise it waits the given
            // delay, 0.3 s by default. The delay is written into the shared hide config on each
            // call.
            _hideTweenConfig.setDelay(_isShowing ? 0f : delay);
            _isShowing = false;

            Go.killAllTweensWithTarget(_content);
            Go.to(_content, 0.2f, _hideTweenConfig);
        }

        /// <summary>
        /// Creates outcome animation.
        /// </summary>
        public void ShowManaCost(ColorType color, int delta)
        {
            if (delta == 0)
                return;

            ManaCounter info = GetCounter(color);
            info.Buffer.gameObject.SetActive(true);

            // A cost of 3 displays as -3, while _buffer keeps its value.
            info.Buffer.Value = delta * -1;
        }

        /// <summary>
        /// Change buffer of specific color.
        /// </summary>
        public void ChangeBuffer(ColorType color, int delta)
        {
            ManaCounter info = GetCounter(color);
            info.Buffer.gameObject.SetActive(true);

            int index = GetColorIndex(color);
            // Deltas accumulate, so +2 then +3 leaves 5 in the buffer and displays 5.
            _buffer[index] += delta;

            info.Buffer.Value = _buffer[index];
        }

        public void ChangeBuffer(int colorId, int delta)
        {
            // Ids outside ColorType are logged and ignored instead of being cast.
            if (!Enum.IsDefined(typeof(ColorType), colorId))
            {
                LogService.Error(this, Minonix.Core.Logger.LogType.Game, "Element with id {0} is not defined.", colorId);
                return;
            }

            ChangeBuffer((ColorType) colorId, delta);
        }

        /// <summary>
        /// Fills mana pool with mana from buffer.
        /// </summary>
        public void FillFromBuffer()
        {
            var buffers = new KeyValuePair<ColorType, int>[_buffer.Length];
            for (int i = 0; i < _buffer.Length; i++)
            {
                ColorType color = _colors[i];
                ManaCounter counter = GetCounter(color);
                buffers[i] = new KeyValuePair<ColorType, int>(color, _buffer[i]);

                // Empty buffers only hide their text, but they still appear with 0 in the event
                // array.
                if (_buffer[i] == 0)
                {
                    counter.Buffer.gameObject.SetActive(false);
                    continue;
                }
                
                int delta = _buffer[i];
                _buffer[i] = 0;

                // The amount is clamped into the pool, so a pool of 10 with a buffer of 4 becomes
                // 12 and the extra 2 are lost.
                ChangeMana(i, delta);
                // The handler hides the buffer text when its animation reaches the 0 set below. It
                // then unsubscribes, so each fill attaches it once.
                counter.Buffer.EndValueChanged += ManaTransferedHandler;
                counter.Buffer.Value = 0;
                counter.Counter.Value = _pool[i];
            }

            // The event is copied to a local before the null check so a subscriber removed in
            // between cannot cause a null call.
            var handler = FilledFromBuffer;
            if (handler != null)
                handler(buffers);
        }

        /// <summary>
        /// Changes mana of all elements.
        /// 
        /// For internal use.
        /// </summary>
        public void ChangeMana(int delta)
        {
            for (int i = 0; i < _pool.Length; i++)
            {
                ChangeMana(i, delta);
            }
        }

        /// <summary>
        /// Changes mana of the specific element.
        /// 
        /// For internal use.
        /// </summary>
        public void ChangeMana(ColorType color, int delta)
        {
            int colorIndex = GetColorIndex(color);

            ChangeMana(colorIndex, delta);
        }

        public int GetAmount(ColorType color)
        {
            int colorIndex = GetColorIndex(color);

            // Includes pending buffer mana that has not yet been moved into the pool.
            return _pool[colorIndex] + _buffer[colorIndex];
        }

        /// <summary>
        /// Sets mana of the specific element.
        /// 
        /// For internal use.
        /// </summary>
        public void SetMana(ColorType color, int amount)
        {
            int colorIndex = GetColorIndex(color);
            SetMana(colorIndex, amount);
        }

        #endregion

        #region Service Methods

        [UsedImplicitly]
        private void Start()
        {
            // The starting local position serves as the hidden spot, and Show moves the content to
            // the local origin.
            _hiddenPos = _content.transform.localPosition;
            _showTweenConfig = new GoTweenConfig()
                .localPosition(Vector3.zero, false)
                .setEaseType(GoEaseType.QuartOut);
            _hideTweenConfig = new GoTweenConfig()
                .localPosition(_hiddenPos, false)
                .setEaseType(GoEaseType.QuartOut)
                .setDelay(0.3f);

            // While the main counter animates, a positive CurrentDelta floors and anything else
            // ceils. An intermediate 4.6 therefore shows 4 when rising and 5 when falling.
            Func<BaseDynamicText, float, int> mainRoundFunc =
                    (dText, f) => dText.CurrentDelta > 0 ? Mathf.FloorToInt(f) : Mathf.CeilToInt(f);
            // The buffer rounds away from zero, so 0.2 shows 1 and -0.2 shows -1, and a nonzero
            // buffer never reads 0.
            Func<BaseDynamicText, float, int> bufferRoundFunc = (dText, f) => f >= 0 ? Mathf.CeilToInt(f) : Mathf.FloorToInt(f);

            for (int i = 0; i < _counters.Length; i++)
            {
                _counters[i].Counter.RoundingFunc = mainRoundFunc;
                _counters[i].Buffer.RoundingFunc = bufferRoundFunc;
            }
        }
        
        [UsedImplicitly]
        private void OnDestroy()
        {
            Go.killAllTweensWithTarget(_content);
        }

        private ColorType GetRandomColor()
        {
            Array values = Enum.GetValues(typeof(ColorType));

            return (ColorType)values.GetValue(BattleRandom.Instance.Next(0, values.Length));
        }

        private void ChangeMana(int colorIndex, int delta)
        {
            int value = _pool[colorIndex];

            SetMana(colorIndex, value + delta);
        }

        private void SetMana(int colorIndex, int amount)
        {
            // Negative results stop at 0, so a pool of 2 with a delta of -5 gives 0.
            _pool[colorIndex] = Mathf.Clamp(amount, 0, ManaLimit);
            UpdateCounter(colorIndex);
        }

        private int GetColorIndex(ColorType color)
        {
            return Array.FindIndex(_colors, c => c == color);
        }

        private void ManaTransferedHandler(BaseDynamicText dynamicText)
        {
            dynamicText.EndValueChanged -= ManaTransferedHandler;
            dynamicText.gameObject.SetActive(false);
        }

        private ManaCounter GetCounter(ColorType color)
        {
            // If no counter has the color, Array.Find returns a default ManaCounter whose text
            // fields are null.
            ManaCounter counter = Array.Find(_counters, c => c.Color == color);

            return counter;
        }

        private void UpdateCounter(ColorType color)
        {
            int colorIndex = GetColorIndex(color);
            UpdateCounter(colorIndex);
        }

        private void UpdateCounter(int colorIndex)
        {
            ManaCounter counter = GetCounter(_colors[colorIndex]);

            int value = _pool[colorIndex];
            counter.Counter.Value = value;
        }

        /// <summary>
        /// Resets and hides every buffer text, but the _buffer values stay, so GetAmount still
        /// counts them.
        /// </summary>
        private void HideBuffers()
        {
            for (int i = 0; i < _buffer.Length; i++)
            {
                ColorType color = _colors[i];
                ManaCounter counter = GetCounter(color);
                
                counter.Buffer.Clear(0, false);
                counter.Buffer.gameObject.SetActive(false);
            }
        }

        #endregion

        /// <summary>
        /// Inspector-set pairing of a color with its pool counter text and its buffer text.
        /// </summary>
        [Serializable]
        private struct ManaCounter
        {
            public ColorType Color;
            public DynamicUGuiText Counter;
            public DynamicUGuiText Buffer;

            public static ManaCounter Empty = new ManaCounter();
        }
    }
}
