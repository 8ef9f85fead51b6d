/*
 * Shows a download percentage on a tk2d progress bar and a text label, either animated or set at
 * once. Setting Progress clamps the value to 0–100 and starts a GoKit tween of a private holder
 * object, whose update callback writes the floored percent text and the bar fill (percent divided
 * by 100). SetProgress, UpdateProgress and OnDestroy first kill any tween on that holder, so an
 * older animation cannot overwrite newer values.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownloadingProgressBar : MonoBehaviour
{
    private float _progress;
    public float Progress
    {
        get { return _progress; }
        set
        {
            if (_progress != value)
            {
                _progress = Mathf.Clamp(value, 0, 100);
                UpdateProgress(_progress);
            }
        }
    }
    [SerializeField]
    private tk2dUIProgressBar _progressBar;

    [SerializeField]
    private Text _percentText;

    private string _infoString;

    /// <summary>
    /// Jumps straight to newValue with no clamp and no animation, and the text shows it unrounded,
    /// for example 42.5%.
    /// </summary>
    public void SetProgress(float newValue)
    {
        Go.killAllTweensWithTarget(_tweenValue);
        _progress = newValue;
        if (_percentText != null)
        {
            _percentText.text = newValue + "%";
        }
        if (_progressBar != null)
        {
            _progressBar.Value = newValue / 100f;
        }
    }

    private void OnDestroy()
    {
        Go.killAllTweensWithTarget(_tweenValue);
    }

    private readonly TweenText _tweenValue = new TweenText();

    private void UpdateProgress(float newValue)
    {
        Go.killAllTweensWithTarget(_tweenValue);

        // Tween time is 5% of the gap in percent, in either direction; from 20% to 80% it is 3 s.
        float delta = Mathf.Abs(newValue - _progressBar.Value * 100f) * 0.05f;

        var tweenConfig = new GoTweenConfig();
        tweenConfig.floatProp("Value", newValue);
        tweenConfig.onUpdate((t) =>
        {
            if (_percentText != null)
            {
                _percentText.text = Mathf.FloorToInt(_tweenValue.Value) + "%";
            }
            if (_progressBar != null)
            {
                _progressBar.Value = _tweenValue.Value/100f;
            }
        });

        Go.to(_tweenValue, delta, tweenConfig);
    }

    class TweenText
    {
        public float Value { get; set; }
    }
}
