/*
 * Drives a full-screen loading overlay as a static singleton. Show instantiates the Loading prefab
 * from Resources, slides its four edge panels in from off screen and fades in the glow, sparks and
 * audio; Hide reverses this and then destroys the overlay. LoadLevel starts an asynchronous scene
 * load once the overlay covers the screen, and Update hides the overlay when that load finishes if
 * auto-hide was asked for. All state lives in static fields, so one overlay exists at a time, and
 * it survives scene changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

namespace Minonix.Client.Common
{
    [AddComponentMenu("Minonix/Common/Loading")]
    [RequireComponent(typeof(Canvas))]
    public class Loading : MonoBehaviour
    {
        /// <summary>
        /// The current overlay. It is non-null exactly while the overlay exists, which is what
        /// IsVisible reports.
        /// </summary>
        private static Loading _instanse;
        private static AsyncOperation _async;
        private static bool _autoHide;
        /// <summary>
        /// Set when Hide starts, so repeated Hide calls during the fade-out do nothing; IsVisible
        /// stays true until the delayed destroy.
        /// </summary>
        private static bool _hiding;
        private static AudioSource _audio;
        private static float _volume;

        /// <summary>
        /// Resting positions of the edge panels, captured in Show before the panels are moved off
        /// screen. Hide tweens to these positions plus the same offsets.
        /// </summary>
        private static Vector3 _topPosition, _bottomPosition, _leftPosition, _rightPosition;

        [SerializeField] private RectTransform _top;
        [SerializeField] private RectTransform _bottom;
        [SerializeField] private RectTransform _left;
        [SerializeField] private RectTransform _right;
        [SerializeField] private Image _rotatingGlow;
        [SerializeField] private Image _sparks;

        [SerializeField] private float _transitionTime = 0.5f;

        /// <summary>
        /// Runs during the Instantiate call inside Show, so _audio is already set when Show plays
        /// it. The prefab's volume is saved as the fade-in target and the sound starts silent, and
        /// DontDestroyOnLoad keeps the overlay alive across the scene load it covers.
        /// </summary>
        private void Awake()
        {
            _audio = GetComponent<AudioSource>();
            _volume = _audio.volume;
            _audio.volume = 0;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Spins the glow 10 degrees per second about z. _async is cleared after auto-hiding, so a
        /// finished load triggers Hide only once.
        /// </summary>
        private void Update()
        {
            _rotatingGlow.rectTransform.Rotate(0, 0, -10 * Time.deltaTime);
            if (IsVisible && _autoHide && _async != null && _async.isDone)
            {
                Hide();
                _async = null;
            }
        }

        public static bool IsVisible
        {
            get { return _instanse != null; }
        }

        /// <summary>
        /// Returns at once if an overlay already exists, including one that is still hiding, and in
        /// that case the callback is never run.
        /// </summary>
        public static void Show(bool withAnimation = true, Action callback = null)
        {
            if (IsVisible) return;

            _instanse = Instantiate(Resources.Load<Loading>("Loading"));
            _hiding = false;

            _topPosition = _instanse._top.localPosition;
            _bottomPosition = _instanse._bottom.localPosition;
            _leftPosition = _instanse._left.localPosition;
            _rightPosition = _instanse._right.localPosition;

            _instanse._rotatingGlow.color = new Color(1, 1, 1, 0);
            _instanse._sparks.color = new Color(1, 1, 1, 0);
            // The callback fires after the full transition time, when the panels have arrived;
            // with no animation the delay is zero and Delayed runs it before StartCoroutine
            // returns. The glow and sparks start fading in at half the transition time and take
            // three quarters of it, so with the default 0.5 s they run from 0.25 s to 0.625 s.
            _instanse.StartCoroutine(_instanse.Delayed((withAnimation ? _instanse._transitionTime : 0), () =>
            {
                if (callback != null)
                    callback();
            }));
            _instanse.StartCoroutine(_instanse.Delayed((withAnimation ? (_instanse._transitionTime * 0.5f) : 0), () =>
            {
                Go.to(_instanse._rotatingGlow, _instanse._transitionTime * 0.75f, new GoTweenConfig().colorProp("color", Color.white).setEaseType(GoEaseType.Linear));
                Go.to(_instanse._sparks, _instanse._transitionTime * 0.75f, new GoTweenConfig().colorProp("color", Color.white).setEaseType(GoEaseType.Linear));
            }));

            _audio.Play();
            Go.to(_audio, 0.25f, new GoTweenConfig().floatProp("volume", _volume));

            // Without animation the panels stay at their resting positions.
            if (!withAnimation) return;

            // Each panel jumps outward, 2000 units for top and bottom and 200 units for left and
            // right, then eases back to its saved position.
            _instanse._top.localPosition = _instanse._top.localPosition + new Vector3(0, 2000, 0);
            Go.to(_instanse._top, _instanse._transitionTime, new GoTweenConfig().localPosition(_topPosition).setEaseType(GoEaseType.ExpoOut));
            _instanse._bottom.localPosition = _instanse._bottom.localPosition + new Vector3(0, -2000, 0);
            Go.to(_instanse._bottom, _instanse._transitionTime, new GoTweenConfig().localPosition(_bottomPosition).setEaseType(GoEaseType.ExpoOut));
            _instanse._right.localPosition = _instanse._right.localPosition + new Vector3(200, 0, 0);
            Go.to(_instanse._right, _instanse._transitionTime, new GoTweenConfig().localPosition(_rightPosition).setEaseType(GoEaseType.ExpoOut));
            _instanse._left.localPosition = _instanse._left.localPosition + new Vector3(-200, 0, 0);
            Go.to(_instanse._left, _instanse._transitionTime, new GoTweenConfig().localPosition(_leftPosition).setEaseType(GoEaseType.ExpoOut));
        }


        public static void Hide(bool withAnimation = true, Action callback = null)
        {
            if (!IsVisible || _hiding) return;
            _hiding = true;
            // After the transition time the callback runs, then the overlay is destroyed and
            // _instanse cleared, which ends IsVisible.
            _instanse.StartCoroutine(_instanse.Delayed((withAnimation ? _instanse._transitionTime : 0), () =>
            {
                if (callback != null)
                    callback();
                Destroy(_instanse.gameObject);
                _instanse = null;
            }));

            // The audio fades out over 0.25 s whether or not the panels animate.
            Go.to(_audio, 0.25f, new GoTweenConfig().floatProp("volume", 0).onComplete(tween =>
            {
                _audio.Stop();
            }));

            if (!withAnimation) return;

            Go.to(_instanse._rotatingGlow, _instanse._transitionTime * 0.75f, new GoTweenConfig().colorProp("color", new Color(1, 1, 1, 0)).setEaseType(GoEaseType.Linear));
            Go.to(_instanse._sparks, _instanse._transitionTime * 0.75f, new GoTweenConfig().colorProp("color", new Color(1, 1, 1, 0)).setEaseType(GoEaseType.Linear));

            Go.to(_instanse._top, _instanse._transitionTime, new GoTweenConfig().localPosition(_topPosition + new Vector3(0, 2000, 0)).setEaseType(GoEaseType.ExpoIn));
            Go.to(_instanse._bottom, _instanse._transitionTime, new GoTweenConfig().localPosition(_bottomPosition + new Vector3(0, -2000, 0)).setEaseType(GoEaseType.ExpoIn));
            Go.to(_instanse._right, _instanse._transitionTime, new GoTweenConfig().localPosition(_rightPosition + new Vector3(200, 0, 0)).setEaseType(GoEaseType.ExpoIn));
            Go.to(_instanse._left, _instanse._transitionTime, new GoTweenConfig().localPosition(_leftPosition + new Vector3(-200, 0, 0)).setEaseType(GoEaseType.ExpoIn));
        }

        /// <summary>
        /// If the overlay is already up, the load starts at once; otherwise it starts from Show's
        /// callback after the panels cover the screen. autoHideOnLoaded lets Update hide the
        /// overlay once the load completes.
        /// </summary>
        public static void LoadLevel(int index, bool autoHideOnLoaded = true, bool withAnimation = true)
        {
            if (IsVisible)
            {
                _autoHide = autoHideOnLoaded;
                _async = SceneManager.LoadSceneAsync(index);
            }
            else
            {
                Show(withAnimation, () =>
                {
                    _autoHide = autoHideOnLoaded;
                    _async = SceneManager.LoadSceneAsync(index);
                });
            }
        }

        /// <summary>
        /// Same flow as the index overload, loading the scene by name instead.
        /// </summary>
        public static void LoadLevel(string name, bool autoHideOnLoaded = true, bool withAnimation = true)
        {
            if (IsVisible)
            {
                _autoHide = autoHideOnLoaded;
                _async = SceneManager.LoadSceneAsync(name);
            }
            else
            {
                Show(withAnimation, () =>
                {
                    _autoHide = autoHideOnLoaded;
                    _async = SceneManager.LoadSceneAsync(name);
                });
            }
        }


        /// <summary>
        /// Waits only for positive delays; with zero delay the action runs in the same frame.
        /// </summary>
        private IEnumerator Delayed(float delay, Action action)
        {
            if (delay > 0f)
                yield return new WaitForSeconds(delay);
            action();
        }
    }
}
