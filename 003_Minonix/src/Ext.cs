using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Ext
{
    /// <summary>
    /// Passed to Go.to as the duration of the animated Text change.
    /// </summary>
    private static float ChangeTime = 2f;

    private static readonly Dictionary<object, TweenText> Helpers = new Dictionary<object, TweenText>();

    private static TweenText NewHelper(object owner)
    {
        TweenText previous;
        if (Helpers.TryGetValue(owner, out previous))
            Go.killAllTweensWithTarget(previous);
        var helper = new TweenText();
        Helpers[owner] = helper;
        return helper;
    }

    private static void ReleaseHelper(object owner, TweenText helper)
    {
        TweenText current;
        if (Helpers.TryGetValue(owner, out current) && current == helper)
            Helpers.Remove(owner);
    }

    private class TweenText
    {
        public float Value { get; set; }
    }

    /// <summary>
    /// Shows the value rounded to an integer, for example 3.6 as "4".
    /// </summary>
    public static void SetValue(this Text text, float value, bool animated = true)
    {
        if (animated == false)
        {
            text.text = Mathf.RoundToInt(value).ToString();
            return;
        }

        Go.killAllTweensWithTarget(text);
        var textValue = NewHelper(text);
        float parsedValue;
        // The tween starts from the number currently shown; text that does not parse starts it
        // from 0.
        if (float.TryParse(text.text, out parsedValue))
        {
            textValue.Value = parsedValue;
        }
        Go.to(
            textValue, 
            ChangeTime,
            new GoTweenConfig().floatProp("Value", value)
            .onUpdate(
                (tween) =>
                    {
                        text.text = Mathf.RoundToInt(textValue.Value).ToString();
                    }).onComplete(
                        (r) =>
                        {
                            Go.killAllTweensWithTarget(textValue);
                            ReleaseHelper(text, textValue);
                        }));
    }

    public static void SetValue(this tk2dUIProgressBar progressBar, float value, bool animated = true, float duration = 4f, System.Action onComplete = null)
    {
        if (animated == false)
        {
            progressBar.Value = value;
            return;
        }

        // An inactive bar is switched on before it animates.
        if (progressBar.isActiveAndEnabled == false)
        {
            progressBar.gameObject.SetActive(true);
        }

        Go.killAllTweensWithTarget(progressBar);
        var textValue = NewHelper(progressBar);

        // The tween starts from the bar's current value, not from 0.
        textValue.Value = progressBar.Value;
        Go.to(
            textValue,
            duration,
            new GoTweenConfig().floatProp("Value", value)
            .onUpdate(
                (tween) =>
                {
                    progressBar.Value = textValue.Value;
                }).onComplete(
                        (r) =>
                        {
                            Go.killAllTweensWithTarget(textValue);
                            ReleaseHelper(progressBar, textValue);
                            // onComplete is called only on the animated path; with animated false
                            // it is never invoked.
                            if (onComplete != null)
                                onComplete();
                        }));
    }

    /// <summary>
    /// Each position i swaps with a random index in [i, Count), since the int Random.Range excludes
    /// its maximum. This gives a uniform shuffle driven by UnityEngine.Random's state.
    /// </summary>
    public static void Shuffle<T>(this IList<T> list)
    {
        for (var i = 0; i < list.Count; i++)
        {
            var item = list[i];
            var index = Random.Range(i, list.Count);
            list[i] = list[index];
            list[index] = item;
        }
    }
}
