/*
 * Door-style loading screen. It animates a main progress bar and a trailing sub bar from an
 * IDownloadingProgressBar source, which is given to Init and read every frame in Update. Show
 * starts the door animation, particles, music and timing. Hide stops the music, plays the closing
 * animation and calls back at once. After about twenty seconds of loading, Update tells TipsView
 * to show or hide a slow-connection tip, based on the measured rate.
 */
using System;
using Minonix.Client.Gui.Controllers;
using Minonix.Client.Sounds;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Scripts.Loading
{
    public class DoorLoaderView : MonoBehaviour
    {
        [SerializeField, UsedImplicitly]
        private Animator _animator = null;
        [SerializeField, UsedImplicitly]
        private Text _progressText = null;
        [SerializeField, UsedImplicitly]
        private tk2dUIProgressBar _progressBar = null;
        [SerializeField, UsedImplicitly]
        private tk2dUIProgressBar _subProgressBar = null;
        [SerializeField, UsedImplicitly]
        private Transform _edge = null;
        [SerializeField, UsedImplicitly]
        private TipsView _tipsView = null;
        [SerializeField, UsedImplicitly]
        private GameObject _particles;

        private Renderer _progressBarRenderer;

        private IDownloadingProgressBar _progressData;
        private DateTime _loadingStarted;
        private float _executionTime;
        private float _resetProgress;
        public void Init(IDownloadingProgressBar progressData)
        {
            _progressData = progressData;
            _particles.SetActive(false);
        }

        public void Show(Action onComplete)
        {
            _animator.enabled = true;
            _animator.Play("Door");
            _particles.SetActive(true);
            SoundController.Instance.PlayMusic(AudioStatics.LoadingScreen, true);
            _loadingStarted = DateTime.Now;
            _executionTime = 0;
            _resetProgress = 0;
        }

        public void Hide(Action onComplete)
        {
            SoundController.Instance.StopMusic(AudioStatics.LoadingScreen);
            _animator.Play("Door_02");
            if (onComplete != null) onComplete();
        }

        void Awake()
        {
            // The edge marker later follows this renderer's right bound, so the sub bar needs a
            // Renderer child.
            _progressBarRenderer = _subProgressBar.GetComponentInChildren<Renderer>();
        }

        private void Update()
        {
            _executionTime += Time.deltaTime;
            // The rate since the last reset, in percent per second, doubled. For example, 10%
            // gained over 5 s gives (10/5)*2 = 4.
            var speedInSec = ((_progressData.Progress - _resetProgress)/ _executionTime)*2;
            // Every 20 seconds the measuring window restarts from the current Progress, so the
            // rate reflects recent speed.
            if (_executionTime > 20)
            {
                _executionTime = 0;
                _resetProgress = _progressData.Progress;
            }

            var oldValue = _progressData.SubProgress;
            // SubProgress moves toward Progress by at most Speed percent per second. For example,
            // with Speed 50 at 60 fps it gains about 0.83 per frame.
            var newValue = Mathf.MoveTowards(_progressData.SubProgress, _progressData.Progress, _progressData.Speed*Time.deltaTime);

            // Nothing is redrawn unless SubProgress moved forward. While Progress is not ahead of
            // SubProgress, the text and bars stay frozen.
            if (newValue <= oldValue) return;
            _progressData.SubProgress = newValue;

           

            var valueText = Mathf.FloorToInt(_progressData.SubProgress);

            _progressText.text = valueText + "%";

            // Progress values run from 0 to 100, but the bars take 0 to 1.
            _progressBar.Value = _progressData.Progress/100;
            _subProgressBar.Value = _progressData.SubProgress/100;

            _edge.position = new Vector3(_progressBarRenderer.bounds.max.x, _edge.position.y, _edge.position.z);

            if (valueText < 100)
            {
                // 0.33 minutes is about 20 seconds. Because the rate was doubled, the 25/60
                // threshold means under about 0.21% of real progress per second.
                if ((DateTime.Now - _loadingStarted).TotalMinutes > 0.33)
                {
                    //internet is slow, need to off tips info
                    _tipsView.SetShowSlowInternetTip(speedInSec < 25f/60f);
                }
            }
        }
    }
}
