/*
 * Speech bubble that shows localized text. ShowText cancels any running animation, then a
 * coroutine resizes the sliced bubble sprite to fit the text and pops the bubble in with a chain
 * of scale tweens. Standard mode uses fixed sizes. Extended mode waits one frame for text layout
 * and scales the bubble by how far the text exceeds the standard canvas. The text is set to clear
 * while the bubble is resized and restored afterwards.
 */
using System.Collections;
using Minonix.Client;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Battle.Emotions
{
    public class EmotionBubble : MonoBehaviour
    {
        /// <summary>
        /// Text canvas sizes for each mode, and the bubble size that matches the standard canvas;
        /// bubble sizes are multiplied by 0.01 and the sprite scale before use.
        /// </summary>
        private static readonly Vector2 StandardCanvasSize = new Vector2(300, 140);
        private static readonly Vector2 ExtendedCanvasSize = new Vector2(528, 204);
        private static readonly Vector2 StandardBubbleSize = new Vector2(560, 238);
        private static readonly Color ClearColor = Color.clear;

        [SerializeField, UsedImplicitly] private tk2dSlicedSprite _slicedSprite;
        [SerializeField, UsedImplicitly] private tk2dSprite _tailSprite;
        [SerializeField, UsedImplicitly] private RectTransform _textCanvasRectTransform;
        [SerializeField, UsedImplicitly] private Text _text;
        [SerializeField, UsedImplicitly] private SmartLocalization.Editor.LocalizedText _localizedText;

        /// <summary>
        /// Holds the text's first-read color, so later reads return it even while _text is set to
        /// clear.
        /// </summary>
        private Color? _textColor;

        private Color TextColor
        {
            get
            {
                if (!_textColor.HasValue)
                {
                    _textColor = _text.color;
                }
                return _textColor.Value;
            }
        }

        public void ShowText(string textKey, bool extended)
        {
            // Stopping coroutines and tweens first lets a new call interrupt a bubble in
            // mid-animation.
            StopAllCoroutines();
            Go.killAllTweensWithTarget(transform);

            transform.localScale = Vector3.one;
            gameObject.SetActive(true);
            StartCoroutine(TextUpdateCoroutine(textKey, extended));
        }

        private IEnumerator TextUpdateCoroutine(string textKey, bool extended)
        {
            _textCanvasRectTransform.sizeDelta = extended ? ExtendedCanvasSize : StandardCanvasSize;
            _localizedText.UpdateValue(textKey);
            var color = TextColor;
            _text.color = ClearColor;

            if (!extended)
            {
                // Example: with sprite scale (1, 1) the target is (5.6, 2.38).
                SetSize(new Vector2(Mathf.Abs(StandardBubbleSize.x * 0.01f * _slicedSprite.scale.x), Mathf.Abs(StandardBubbleSize.y * 0.01f * _slicedSprite.scale.y)));
            }
            else
            {
                yield return null; // TextRect.rect size update is happening not immediately after SetActive.

                // Clamped to at least the standard canvas, so both factors are 1 or more; text 600
                // wide gives a width factor of 2 and a target width of 11.2 at unit scale.
                var textWidth = Mathf.Max(_text.rectTransform.rect.width, StandardCanvasSize.x);
                var textHeight = Mathf.Max(_text.rectTransform.rect.height, StandardCanvasSize.y);
                var bubbleWidthFactor = textWidth / StandardCanvasSize.x;
                var bubbleHeightFactor = textHeight / StandardCanvasSize.y;
                SetSize(new Vector2(Mathf.Abs(StandardBubbleSize.x * bubbleWidthFactor * 0.01f * _slicedSprite.scale.x), Mathf.Abs(StandardBubbleSize.y * bubbleHeightFactor * 0.01f * Mathf.Abs(_slicedSprite.scale.y))));
            }
            _text.color = color;
            
            // Starts at 0.1 scale, grows to 1.1 over 0.3 s, then settles to 1 over 0.2 s.
            transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            var start = new GoTween(transform, 0.3f, new GoTweenConfig().scale(1.1f, false).setEaseType(GoEaseType.ExpoOut), null);
            var end = new GoTween(transform, 0.2f, new GoTweenConfig().scale(1f, false).setEaseType(GoEaseType.ExpoOut), null);

            var chain = new GoTweenChain();
            chain.append(start).append(end);
            chain.play();
        }

        private void SetSize(Vector2 size)
        {
            Debug.Log(gameObject.name);
            
            // Difference between the target size and the sprite's current size in the same units;
            // the absolute values keep it correct for mirrored sprites.
            var sizeDiff = new Vector2(size.x - Mathf.Abs(_slicedSprite.dimensions.x * _slicedSprite.scale.x * 0.01f), size.y - Mathf.Abs(_slicedSprite.dimensions.y * Mathf.Abs(_slicedSprite.scale.y) * 0.01f));
            Debug.LogFormat("sizeDiff: {0}, {1}", sizeDiff.x, sizeDiff.y);
            
            var sright = _slicedSprite.scale.x < 0;
            // The x sign follows the mirroring (negative scale.x), while y always gets
            // -sizeDiff.y; only the first offset is non-zero.
            _slicedSprite.ReshapeBounds(new Vector3(sright ? sizeDiff.x : -sizeDiff.x, -sizeDiff.y, 0), new Vector3(0, 0, 0));

            // The tail moves by half the size difference to stay placed on the resized bubble; for
            // example, sizeDiff (2, 1) on an unmirrored sprite shifts it by (1, -0.5).
            var offset = new Vector2(sizeDiff.x / 2 * (sright ? -1 : 1), -sizeDiff.y / 2);
            _tailSprite.transform.localPosition += new Vector3(offset.x, offset.y);
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            // Kills tweens on this transform so none keep running against a destroyed object.
            Go.killAllTweensWithTarget(transform);
        }
    }
}
