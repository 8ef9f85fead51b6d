/*
 * Extension methods change a Text's shown whole number, or a progress bar's value, either at once
 * or animated over one second. The animation uses the Go tweening library: it tweens a small
 * private holder object and copies the holder's value into the widget on every update. HudButton
 * is a view that turns clicks on its tk2dUIItem into its own OnClick event, which carries the
 * button type set in the inspector. It subscribes in OnEnable and unsubscribes in OnDisable. It
 * updates its count text through the text extension, animating only when the current text already
 * parses as an integer.
 */
using System;
using Minonix.Client.Gui.Widgets.tk2d;
using Scripts.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Hud
{
    public static class Ext
    {
        /// <summary>
        /// Length in seconds of every animated change made by both extension methods.
        /// </summary>
        private static float ChangeTime = 1f;

        public static void SetValueExt(this Text text, float value, bool animated = true)
        {
            if (!animated)
            {
                text.text = Mathf.RoundToInt(value).ToString();
                return;
            }

            Go.killAllTweensWithTarget(text);

            var resStr = new TweenText();
            float res;
            // If the current text is not a number, the holder keeps its default of 0, so text
            // "abc" set to 50 counts up from 0 to 50.
            if (float.TryParse(text.text, out res))
                resStr.Value = res;

            // Go tweens the holder's property named "Value" from its start value to the target, so
            // that name must match the property of TweenText.
            Go.to(resStr, ChangeTime, new GoTweenConfig()
                .floatProp("Value", value)
                .onUpdate(tween =>
                {
                    // Rounds on every update, so an in-between value of 12.6 shows as "13".
                    text.text = Mathf.RoundToInt(resStr.Value).ToString();
                })
                .onComplete(r => Go.killAllTweensWithTarget(resStr)));
        }

        public static void SetValueExt(this tk2dUIProgressBar progressBar, float value, bool animated = true)
        {
            if (!animated)
            {
                progressBar.Value = value;
                return;
            }

            Go.killAllTweensWithTarget(progressBar);
            // Starts from the bar's current value, so the bar moves on from whatever it shows now.
            TweenText tweenText = new TweenText() { Value = progressBar.Value };

            Go.to(tweenText, ChangeTime, new GoTweenConfig()
                .floatProp("Value", value)
                .onUpdate(tween =>
                {
                    progressBar.Value = tweenText.Value;
                })
                .onComplete(r => Go.killAllTweensWithTarget(tweenText)));
        }

        /// <summary>
        /// Mutable float holder, because the tween changes a named property of an object rather
        /// than a bare float.
        /// </summary>
        private class TweenText {
            public float Value {
                get;
                set;
            }
        }
    }

    /// <summary>
    /// These attributes make Unity add the tk2dUIItem that Awake fetches.
    /// </summary>
    [RequireComponent(typeof(tk2dUIItem), typeof(BoxCollider), typeof(tk2dUITweenItem))]
    [RequireComponent(typeof(HeroesUISoundItem))]
    public class HudButton : View
    {
        [SerializeField]
        protected HudButtonType HudButtonType;
        [SerializeField]
        protected Text _count;

        public event Action<HudButtonType> OnClick;

        protected tk2dUIItem _tk2dUiItem;

        protected override void Awake()
        {
            base.Awake();
            // Cached in Awake, which Unity runs before OnEnable, so OnEnable can subscribe to it.
            _tk2dUiItem = GetComponent<tk2dUIItem>();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            _tk2dUiItem.OnClick += ClickHandler;
        }

        protected virtual void OnDisable()
        {
            // Mirrors the subscription in OnEnable, so repeated enable and disable cycles do not
            // stack handlers.
            _tk2dUiItem.OnClick -= ClickHandler;
        }

        protected virtual void ClickHandler()
        {
            // The event is null while nothing is subscribed.
            if (OnClick != null)
                OnClick(HudButtonType);
        }

        public virtual void SetValueTo(int value, bool animated)
        {
            int tempValue = 0;
            // Animates only when the text already holds an integer; an empty or non-numeric text
            // is set to the new value at once.
            if (int.TryParse(_count.text, out tempValue))
                _count.SetValueExt(value, animated);
            else
                _count.SetValueExt(value, false);
        }
    }
}
