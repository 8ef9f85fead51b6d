/*
 * Cycles loading tips. Each change fades the sprite and text out over one second (unless
 * _instaShow is set). It then sets both from a key, which is a random tip id from _tipIdList or
 * the slow-internet tip, and fades them back in. _completed is true only from the end of a fade-in
 * until the next change. Update uses this to swap tips every _transitionTime seconds, and
 * SetShowSlowInternetTip acts only then. The first enable in the process loads a bundled English
 * localization.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using SmartLocalization;
using SmartLocalization.Editor;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Loading
{
    public class TipsView : MonoBehaviour
    {
        [SerializeField, UsedImplicitly] private tk2dSprite _image;
        [SerializeField, UsedImplicitly] private LocalizedText _text;
        [SerializeField, UsedImplicitly] private List<int> _tipIdList;
        [SerializeField, UsedImplicitly] private float _transitionTime;
       
        [SerializeField, UsedImplicitly] private bool _instaShow;

        /// <summary>
        /// Static, so the preload runs once for all instances, and LanguageManager is then kept
        /// across scene loads.
        /// </summary>
        private static bool _localLocalizationLoaded;
        
        private DateTime _lastTipChange;

        private bool _completed;
        private bool _showSlowInternetTip;

        public void SetShowSlowInternetTip(bool showSlowInternetTip)
        {
            // Requests that arrive during a transition are dropped, not queued. DoorLoaderView's
            // repeated calls apply them once the transition ends.
            if (_completed)
            {
                if (_showSlowInternetTip != showSlowInternetTip)
                {
                    Debug.Log("_showSlowInternetTip = " + showSlowInternetTip);
                    _showSlowInternetTip = showSlowInternetTip;
                    ChangeTip();
                }
            }
        }

        private void ChangeTip()
        {
            _completed = false;
            _lastTipChange = DateTime.Now;
            var textUi = _text.GetComponent<Text>();

            // _instaShow skips only the fade-out. ShowTip still runs its one-second fade-in.
            if (_instaShow)
            {
                ShowTip();
            }
            else
            {
                Go.to(_image, 1f, new GoTweenConfig().colorProp("color", new Color(1, 1, 1, 0)));
                Go.to(textUi, 1f, new GoTweenConfig().colorProp("color", new Color(textUi.color.r, textUi.color.g, textUi.color.b, 0))).setOnCompleteHandler(tween =>
                {
                    ShowTip();
                });
            }
        }

        private void ShowTip()
        {
            var textUi = _text.GetComponent<Text>();
            
            if (_showSlowInternetTip)
            {
                _image.SetSprite("Loading_Slow_Internet");
                _text.UpdateValue("Loading_Slow_Internet");
            }
            else
            {
                // Random.Range with ints excludes the maximum, so any index can come up.
                // _tipIdList must not be empty. An id of 3 gives the key "Loading_Tip_3" for both
                // sprite and text.
                var tipId = _tipIdList[UnityEngine.Random.Range(0, _tipIdList.Count)];
                _image.SetSprite("Loading_Tip_" + tipId);
                _text.UpdateValue("Loading_Tip_" + tipId);
            }

            Go.to(_image, 1f, new GoTweenConfig().colorProp("color", new Color(1, 1, 1, 1)));
            Go.to(_text.GetComponent<Text>(), 1f, new GoTweenConfig().colorProp("color", new Color(textUi.color.r, textUi.color.g, textUi.color.b, 1))).setOnCompleteHandler(goTween =>
            {
                _completed = true;
                // The timer restarts once the fade-in ends, so _transitionTime counts how long the
                // tip is fully shown.
                _lastTipChange = DateTime.Now;
            });
            
        }

        void OnEnable()
        {
            // Each enable starts with normal tips, whatever state the view had before.
            _showSlowInternetTip = false;

            if (!_localLocalizationLoaded)
            {
                var preloadedEn = Resources.Load<TextAsset>("Localization/preload_en").text;
                LanguageManager.Instance.AppendLanguageWithTextData(preloadedEn);
                _localLocalizationLoaded = true;
                LanguageManager.SetDontDestroyOnLoad();
            }
            
            // The first tip starts with a fade-out, so a fully visible tip does not appear until
            // about two seconds after enable.
            ChangeTip();
        }

        void Update()
        {
            // The slow-internet tip stays until SetShowSlowInternetTip(false) replaces it.
            if (_showSlowInternetTip) return;
            if ((DateTime.Now - _lastTipChange).TotalSeconds > _transitionTime && _completed)
            {
                ChangeTip();
            }
        }
    }
}
