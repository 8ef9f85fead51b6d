/*
 * Turn countdown shown as an animated widget. SetTime gives the full duration, Show or
 * StartHiddenTimer starts counting, and Update subtracts frame time. On the user's turn the widget
 * slides down and animates once 10 s or less remain, clicking about once a second while visible.
 * After time runs out in the Idle state, DelayedTimerComplete raises OnTimerCompleteStarted, hides
 * the widget and waits 1.5 s; Update then waits for Idle again before TimerComplete raises
 * OnTimerComplete. Init must run first to capture the resting position and the sound clips.
 */
using System;
using Minonix.Client.Sounds;
using UnityEngine;

namespace Minonix.Client.Battle
{
    public class PvpTimer : MonoBehaviour
    {
        public event Action OnTimerCompleteStarted;
        public event Action OnTimerComplete;

        public bool IsTutorial;

        /// <summary>
        /// Seconds left at which the widget appears; Play also uses it to scale the animation
        /// speed.
        /// </summary>
        private const float PriorToTermination = 10f;
        private const float TimerCompletedDelay = 1.5f;

        /// <summary>
        /// Высота на сколько будет уходить таймер вниз.
        /// </summary>
        private const float Height = 2.16f;

        private const float MoveTime = 0.5f;
        private const float AnimationSeconds = 5f;

        private const string PlayTimer = "Circle_timer";
        private const string PlayGlow = "center_gl_timer";
        private const string Default = "New State";

        [SerializeField]
        private Transform _transform;

        [SerializeField]
        private Animator _timerAnimation;

        [SerializeField]
        private Animator _glowAnimation;

        [SerializeField]
        private GameObject _glowParticles;
        
        private Vector3 _startPosition;

        private float _time;
        private float _currentTime;

        private bool _run;
        private bool _show;
        private bool _waitForComplete;
        private bool _isUserTurn;
        
        private AudioClip _click;
        private AudioClip _turn;

        private float _timeStamp;

        private Coroutine _delayedCompleteCoroutine;
        
        public void Init()
        {
            _startPosition = transform.position;
            _click = SoundController.Instance.GetAudioClip(AudioStatics.Click);
            _turn = SoundController.Instance.GetAudioClip(AudioStatics.Turn);
        }

        public void Show(bool isUserTurn)
        {
            _isUserTurn = isUserTurn;
            // A running timer keeps its remaining time, so calling Show again does not restart the
            // count; otherwise counting starts from the full _time.
            if (_run)
            {
                Show(_currentTime);
            }
            else
            {
                Show(_time);
            }
        }

        public void SetTime(float time)
        {
            _time = time;
        }

        public void StartHiddenTimer(bool isUserTurn)
        {
            _isUserTurn = isUserTurn;
            _currentTime = _time;
            _show = false;
            StopDelayedComplete();
            _run = true;
        }

        public void Hide()
        {
            _run = false;
            HideVisual();
        }

        private void HideVisual()
        {
            // Stops any slide still in progress so that two tweens never move the transform at
            // once.
            Go.killAllTweensWithTarget(_transform);

            Go.to(_transform, MoveTime,
            new GoTweenConfig()
            .position(_startPosition, false)
            .setEaseType(GoEaseType.BackIn)
            .onComplete(e =>
            {
                _show = false;
                _glowParticles.SetActive(false);
                _timerAnimation.Play(Default);
                _glowAnimation.Play(Default);
            }));
        }

        private void Show(float seconds)
        {
            // Clearing _show lets Update slide the widget down again when the threshold is
            // reached.
            _currentTime = seconds;
            _show = false;
            StopDelayedComplete();
            _run = true;
        }

        private void ShowTimer()
        {
            _show = true;

            Go.killAllTweensWithTarget(_transform);

            var positionTo = _startPosition + Vector3.down * Mathf.Abs(Height);

            Go.to(_transform, MoveTime,
            new GoTweenConfig()
            .position(positionTo, false)
            .setEaseType(GoEaseType.BackOut)
            .onComplete(e =>
            {
                Play();
            }));
        }

        private void Update()
        {
            // After the post-timeout delay, completion waits here for the battle to become Idle,
            // and counting stays paused meanwhile.
            if (_waitForComplete)
            {
                if (BattleGame.Instance.State == BattleState.Idle)
                {
                    _waitForComplete = false;
                    TimerComplete();
                }
                return;
            }

            if (_run)
            {
                // In tutorial mode _run is cleared, so only the current frame is counted until
                // Show or StartHiddenTimer sets it again.
                _run = !IsTutorial;

                _currentTime -= Time.deltaTime;
                // The click repeats whenever more than 1 s has passed since the last one.
                if (_isUserTurn && _show && Time.time - _timeStamp > 1f)
                {
                    _timeStamp = Time.time;
                    SoundController.Instance.PlayOneShot(_click);
                }

                if (_isUserTurn && (_currentTime <= PriorToTermination) && !_show)
                {
                    _timeStamp = Time.time;
                    ShowTimer();
                }

                // Only one coroutine starts: it runs synchronously up to its first yield, and its
                // Hide call clears _run before Update runs again.
                if (_currentTime < 0 && BattleGame.Instance.State == BattleState.Idle)
                {
                    StopDelayedComplete();
                    _delayedCompleteCoroutine =StartCoroutine(DelayedTimerComplete());
                }
            }
        }

        private void Play()
        {
            if (IsTutorial)
            {
                return;
            }

            // 5 / 10 gives a speed of 0.5, so each clip takes twice its normal length.
            float animationSpeed = AnimationSeconds / PriorToTermination;

            _timerAnimation.speed = animationSpeed;
            _glowAnimation.speed = animationSpeed;

            _timerAnimation.Play(PlayTimer);
            _glowAnimation.Play(PlayGlow);
        }

        private System.Collections.IEnumerator DelayedTimerComplete()
        {
            if (OnTimerCompleteStarted != null)
            {
                OnTimerCompleteStarted();
            }

            Hide();
            _run = false;
            yield return new WaitForSeconds(TimerCompletedDelay);
            _waitForComplete = true;
        }

        private void TimerComplete()
        {
            if (_isUserTurn)
			{
				// The particles appear only briefly, because Hide's tween turns them off again
				// after MoveTime (0.5 s).
				_glowParticles.SetActive(true);
				SoundController.Instance.PlayOneShot(_turn);
			}
            _isUserTurn = false;
            Hide();

            // In tutorial mode the timer hides but no completion is raised.
            if (!IsTutorial && OnTimerComplete != null)
            {
                OnTimerComplete();
            }
        }

        private void OnDestroy()
        {
            Go.killAllTweensWithTarget(transform);
            StopDelayedComplete();
        }

        /// <summary>
        /// Also clears _waitForComplete, so restarting the timer cancels a completion still waiting
        /// for Idle.
        /// </summary>
        private void StopDelayedComplete()
        {
            if (_delayedCompleteCoroutine != null)
            {
                StopCoroutine(_delayedCompleteCoroutine);
                _delayedCompleteCoroutine = null;
            }

            _waitForComplete = false;
        }
    }
}
