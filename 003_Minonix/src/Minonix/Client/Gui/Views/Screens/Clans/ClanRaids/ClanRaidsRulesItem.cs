/*
 * Sizes a single scroll item holding the localized clan-raid rules text. Layout reruns only when
 * the language given to Init differs from the last one used. Each run resets the text rect and
 * background sprite to their first-seen sizes. A coroutine then grows the text height frame by
 * frame until best-fit no longer shrinks the font below its maximum. The final height divided by
 * 100 is reported through the callback passed to Init.
 */
#region using

using System.Collections;
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace Minonix.Client.Gui.Views.Screens.Clans.ClanRaids
{
    public class ClanRaidsRulesItem : BaseScrollViewItem
    {
        [SerializeField] 
        private tk2dSlicedSprite _backSprite;
        
        [SerializeField] 
        private LocalizedText _rulesLocalizedText;
        
        [SerializeField] 
        private Text _rulesText;
        
        /// <summary>
        /// These cached sizes are captured once, on the first layout, so later relayouts start from
        /// the same baseline.
        /// </summary>
        private int _startFontSize;
        private Vector2 _startTextSize;
        private Vector2 _startDimensionsSize;

        private RectTransform _rectTransform;
        private TextGenerator _textGenerator;

        private System.Action<float> _onInitAction;

        private string _currentLanguage;
        private const int IncreaseAmount = 50;

        /// <summary>
        /// The callback is stored on every call, but it is invoked only when a relayout runs. With
        /// an unchanged language the caller gets no new size.
        /// </summary>
        public void Init(string currentLanguage, System.Action<float> onInitAction)
        {
            _onInitAction = onInitAction;
            
            if (string.IsNullOrEmpty(_currentLanguage) || _currentLanguage != currentLanguage)
            {
                _currentLanguage = currentLanguage;
                Init();
            }
        }

        private void Init()
        {
            _rulesLocalizedText.UpdateValue(LocalizedTextKey.ClanRaidsRulesPopupDesc);

            // The rect is fetched and the original sizes are recorded only once, so repeated
            // relayouts don't build on an already-enlarged height.
            if (_rectTransform == null)
            {
                _rectTransform = _rulesText.GetComponent<RectTransform>();

                _startTextSize = _rectTransform.sizeDelta;
                _startDimensionsSize = _backSprite.dimensions;
            }

            _rectTransform.sizeDelta = _startTextSize;
            _backSprite.dimensions = _startDimensionsSize;
            
            StartCoroutine(StartFitCanvas());
        }

        /// <summary>
        /// Waiting until the end of the frame gives the Text component a generated layout, so
        /// fontSizeUsedForBestFit reflects the current size.
        /// </summary>
        private IEnumerator StartFitCanvas()
        {
            yield return new WaitForEndOfFrame();
            
            _startFontSize = _rulesText.resizeTextMaxSize;
            _textGenerator = _rulesText.cachedTextGenerator;

            // If best-fit chose a smaller font than the maximum, the text overflowed, so the rect
            // grows by IncreaseAmount each frame until it fits. For example, a height of 300 with
            // best-fit at 24 under a maximum of 30 grows to 350, then 400, and stops once 30 is
            // used.
            if (_startFontSize > _textGenerator.fontSizeUsedForBestFit)
            {
                while (_startFontSize > _textGenerator.fontSizeUsedForBestFit)
                {
                    _rectTransform.sizeDelta = new Vector2(_rectTransform.sizeDelta.x, _rectTransform.sizeDelta.y + IncreaseAmount);

                    yield return new WaitForEndOfFrame();
                }

                // The background is stretched to the new text height and keeps its width.
                _backSprite.dimensions = new Vector2(_backSprite.dimensions.x, _rectTransform.sizeDelta.y);
                
                // In both branches the callback receives the height divided by 100. For example, a
                // height of 400 gives 4.
                _onInitAction.Invoke(_rectTransform.sizeDelta.y / 100);
            }
            else
            {
                _onInitAction.Invoke(_rectTransform.sizeDelta.y / 100);
            }
        }
    }
}
