/*
 * Shows a full-screen loading overlay with a door animation and sound, runs the start-up download
 * queue and loads the next scene behind it. All state is static, so callers anywhere drive the
 * single persistent instance. Show opens the overlay and sets a flag when the opening transition
 * ends. LoadLevel waits for that flag, runs the language, bundle-config and bundle actions, and
 * starts the scene load. Hide only sets a request that Update carries out once that scene load is
 * done.
 */
using System;
using System.Collections;
using Minonix.Client.Actions;
using Minonix.Client.Core;
using Minonix.Client.Utils.ActionQueue;
using UnityEngine;
using UnityEngine.SceneManagement;
using ActionQueue = Minonix.Client.Utils.ActionQueue.ActionQueue;
using Action = System.Action;

namespace Minonix.Client.Common {
    public class LoadingNew : MonoBehaviour {
        public static  event Action OnHideObserver; 

        private const float TransitionTime = 1.5f;

        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private DownloadingProgressBar _downloadingProgressBar;

        public static LoadingNew Instanse;
        private static AsyncOperation _async;
        private static AudioSource _audio;
        private static string _sceneName;
        private static ActionQueue _actions;

        private static bool _hideLoading;
        private static bool _isHiding;
        private static bool _isLoaded;
        private static bool _isShowLoadingComplete;

        public static bool IsVisible {
            get { return Instanse != null && Instanse.gameObject.activeInHierarchy; }
        }

        private void Update() {
            // Does nothing while a close is already running, no hide was requested or the overlay
            // is inactive.
            if (_isHiding || !_hideLoading || !IsVisible) return;

            // Closes only after the queue has finished and the scene reports done; the flags are
            // reset so a later Hide waits for the next load.
            if (_isLoaded && _async != null && _async.isDone) {
                HideLoading();
                _async = null;
                _isLoaded = _hideLoading = false;
            }
        }

        private void Awake() {
            _audio = GetComponent<AudioSource>();
            DontDestroyOnLoad(gameObject);
        }

        public static void Show(Action callback = null) {
            if (Instanse == null) {
                // Created lazily from the Resources prefab; Awake runs during Instantiate and
                // fills _audio before it is used below.
                Instanse = Instantiate(Resources.Load<LoadingNew>("LoadingNew"));
            }

            Instanse.gameObject.SetActive(true);
            Instanse._animator.Play("Door");
            _audio.Play();

            SetProgress(0);

            // Both the callback and the completion flag wait for the full 1.5-second transition.
            Instanse.StartCoroutine(Instanse.Delayed(TransitionTime, () => {
                _isShowLoadingComplete = true;
                if (callback != null) {
                    callback();
                }
            }));
        }

        public static void Hide() {
            // Hide on an inactive overlay does nothing, so no request is left over for a later
            // Show.
            if (!IsVisible) return;
            _hideLoading = true;
        }
        
        public static void HideForce() {
            HideLoading();
            _async = null;
            _isLoaded = _hideLoading = false;
        }

        private static void HideLoading() {
            _isHiding = true;
            Instanse.StartCoroutine(HideProcess());
        }

        private static IEnumerator HideProcess() {
            _audio.Stop();
            Instanse._animator.Play("Door_02");

            // Closing takes another 1.5 seconds, and only after that is the overlay deactivated
            // and OnHideObserver raised.
            yield return new WaitForSeconds(TransitionTime);

            Instanse.gameObject.SetActive(false); 
            if (OnHideObserver != null) {
                OnHideObserver.Invoke();
            }
            _isHiding = false;
            _isShowLoadingComplete = false;
        }

        public static void LoadLevel(string sceneName) {
            _sceneName = sceneName;
            if (!IsVisible) {
                Show();
            }

            Instanse.StartCoroutine(WaitOnShow());
        }

        private static IEnumerator WaitOnShow() {
            // Polls each frame, so LoadLevel works both right after Show and when the overlay has
            // long been open.
            while (!_isShowLoadingComplete) {
                yield return new WaitForEndOfFrame();
            }

            LoadAssets();
        }

        private IEnumerator Delayed(float delay, Action action) {
            if (delay > 0) {
                yield return new WaitForSeconds(delay);
            }
            action();
        }

        public static void SetProgress(int value) {
            Instanse._downloadingProgressBar.Progress = value;
        }

        private static void LoadAssets() {
            _actions = new ActionQueue();
            _actions.Add(new LoadLanguageAction());
            _actions.Add(new LoadAssetBundlesConfigAction());
            _actions.Add(new LoadAssetBundlesAction(null));
            _actions.Start(() => {
                Instanse._downloadingProgressBar.SetProgress(100);
                _async = SceneManager.LoadSceneAsync(_sceneName);
                _isLoaded = true;
            });
        }

        /// <summary>
        /// Uses the queue created by LoadAssets, so it must follow LoadLevel. It stops the running
        /// action, starts the scene load at once and lets Update close the overlay when the load is
        /// done.
        /// </summary>
        public static void ExtraLoadLevel(string sceneName) {
            _sceneName = sceneName;
            _actions.StopAction();
            _async = SceneManager.LoadSceneAsync(_sceneName);
            _isLoaded = true;
            _hideLoading = true;
        }
    }
}
