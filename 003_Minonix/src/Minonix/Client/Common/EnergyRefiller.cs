/*
 * Refills energy one unit at a time on a System.Timers.Timer while energy is below its maximum,
 * and reports how far the current unit has progressed. The timer fires on a worker thread and only
 * counts ticks; Update applies them on the main thread. The Changed handlers of energy and max
 * energy start or stop the timer as the two values move. While paused, elapsed time is tracked on
 * the app's clock instead of Unity's realtime clock.
 */
using Minonix.Client.Core;
using Motor.Model;
using Motor.Model.Settings;
using System;
using System.Threading;
using System.Timers;
using UnityEngine;
using Timer = System.Timers.Timer;

namespace Minonix.Client.Common
{
    public class EnergyRefiller : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to Awake; any later instance destroys its own game object.
        /// </summary>
        public static EnergyRefiller Instance { get; private set; }

        public float UnitElapsedTime
        {
            get
            {
                if (_timer == null || _timer.Enabled == false)
                {
                    return 0f;
                }

                // The game-time value is cached in Update; while paused, wall-clock time from the
                // app is used.
                if (_isPaused == false)
                {
                    return _realtimeSinceStartup - _unitRefillStartTime;
                }
                else
                {
                    return (float)App.Instance.CurrentTime.Subtract(_unitRefillStartDateTime).TotalSeconds;
                }
            }
        }

        public float UnitRemainingTime
        {
            get
            {
                if (_timer == null || _timer.Enabled == false || _gameSettings == null)
                {
                    return 0f;
                }
                else
                {
                    // E.g. a 300 s recharge with 180 s elapsed leaves 120 s.
                    return _gameSettings.EnergyRechargeTime - UnitElapsedTime;
                }
            }
        }

        private Changeble<int> _energy;
        private Changeble<int> _maxEnergy;
        private GameSettings _gameSettings;
        private Timer _timer;
        /// <summary>
        /// Also refreshed in StartRefilling; the timer thread never reads it.
        /// </summary>
        private float _realtimeSinceStartup;
        private float _unitRefillStartTime;
        /// <summary>
        /// App-clock moment the current unit began, used while paused and to rebase the realtime
        /// start on resume.
        /// </summary>
        private DateTime _unitRefillStartDateTime;
        private bool _isPaused = false;
        /// <summary>
        /// Ticks counted by the timer thread and not yet applied; changed only through Interlocked.
        /// </summary>
        private int _refillsDue;

        private string GetTimestamp
        {
            get
            {
                return App.Instance.CurrentTime.ToString("HH:mm:ss.ff");
            }
        }

        public void Init(Changeble<int> energy, Changeble<int> maxEnergy, GameSettings gameSettings, float oneEnergyRechargeElapsedTime)
        {
            // Unsubscribing first means a repeated Init leaves one handler per event, attached to
            // the new values only.
            if (_energy != null)
            {
                _energy.Changed -= EnergyChangedHandler;
            }
            if (_maxEnergy != null)
            {
                _maxEnergy.Changed -= MaxEnergyChangedHandler;
            }

            _energy = energy;
            _energy.Changed += EnergyChangedHandler;
            _maxEnergy = maxEnergy;
            _maxEnergy.Changed += MaxEnergyChangedHandler;
            _gameSettings = gameSettings;

            // The timer and its handler are created once and reused on later calls. The timer
            // thread only counts its ticks; Update adds the energy on the main thread.
            if (_timer == null)
            {
                _timer = new Timer();
                _timer.Elapsed += (sender, elapsedEventArgs) => Interlocked.Increment(ref _refillsDue);
            }

            // Starting refilling

            if (_energy.Value < _maxEnergy.Value)
            {
                // E.g. a 300 s recharge with 180 s already spent leaves 120 s for the first unit.
                // A spent value above the recharge time is logged and clamped to 0, which starts a
                // full-length interval.
                float remainingTime = _gameSettings.EnergyRechargeTime - oneEnergyRechargeElapsedTime;
                if (remainingTime < 0)
                {
                    Debug.LogError(string.Format("[EnergyRefiller] oneEnergyRechargeElapsedTime ({0}) > EnergyRechargeTime ({1})",
                        oneEnergyRechargeElapsedTime, _gameSettings.EnergyRechargeTime));
                    remainingTime = 0;
                }
                StartRefilling(remainingTime);
            }
        }

        private void Awake()
        {
            if (Instance != null)
            {
                if (Instance != this)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        void OnDestroy()
        {
            if (_timer != null)
            {
                _timer.Dispose();
            }
            if (_energy != null)
            {
                _energy.Changed -= EnergyChangedHandler;
            }
            if (_maxEnergy != null)
            {
                _maxEnergy.Changed -= MaxEnergyChangedHandler;
            }
        }

        void Update()
        {
            _realtimeSinceStartup = Time.realtimeSinceStartup;

            // Exchange reads and zeroes the count in one step, so a tick counted during this loop
            // is kept for the next frame; two ticks since the last frame add two energy.
            for (int refillsDue = Interlocked.Exchange(ref _refillsDue, 0); refillsDue > 0; refillsDue--)
            {
                OneEnergyRefilledHandler(_timer, null);
            }
        }

        void OnApplicationPause(bool pause)
        {
            _isPaused = pause;

            if (_timer == null)
            {
                return;
            }

            // On resume the realtime start is rebased from app-clock elapsed time; e.g. 200 s
            // since the unit began puts the start 200 s before the current realtime.
            if (pause == false)
            {
                TimeSpan passedTimeSpan = App.Instance.CurrentTime.Subtract(_unitRefillStartDateTime);
                _unitRefillStartTime = Time.realtimeSinceStartup - (float)passedTimeSpan.TotalSeconds;
            }
        }

        private void EnergyChangedHandler(int newValue)
        {
            Debug.Log(string.Format("[EnergyRefiller] {0}: Energy changed | {1}/{2}",
                GetTimestamp, _energy.Value, _maxEnergy.Value));

            // AutoReset false on a disabled timer means the one-shot first interval has fired,
            // since such a timer turns itself off after firing once; refilling resumes with the
            // full repeating interval.
            if (_timer.Enabled == false)
            {
                if (_timer.AutoReset == false)
                {
                    // Started refilling from the same place
                    StartRefillingHelper(0);
                    // Set here as well because StartRefillingHelper leaves the timer untouched
                    // when energy is full, and later changes must then reach the below-max branch.
                    _timer.AutoReset = true;
                }
                else if (newValue < _maxEnergy.Value)
                {
                    StartRefilling(0);
                }
            }
            else
            {
                if (_energy.Value >= _maxEnergy.Value)
                {
                    Debug.Log(string.Format("[EnergyRefiller] {0}: Energy is fully refilled | {1}/{2}",
                        GetTimestamp, _energy.Value, _maxEnergy.Value));
                    _timer.Enabled = false;
                }
            }
        }

        private void MaxEnergyChangedHandler(int newMax)
        {
            Debug.Log(string.Format("[EnergyRefiller] {0}: New max energy value: {1}",
                GetTimestamp, newMax));

            // A raised maximum above the current energy restarts refilling with a full interval; a
            // maximum at or below the energy stops the timer.
            if (_timer.Enabled == false)
            {
                if (_energy.Value < _maxEnergy.Value)
                {
                    StartRefilling(0);
                }
            }
            else
            {
                if (_energy.Value >= newMax)
                {
                    _timer.Enabled = false;
                    Debug.Log(string.Format("[EnergyRefiller] {0}: Energy is fully refilled | {1}/{2}",
                        GetTimestamp, _energy.Value, _maxEnergy.Value));
                }
            }
        }

        /// <summary>
        /// Runs in Update, once for each tick the timer counted on its own thread.
        /// </summary>
        private void OneEnergyRefilledHandler(object sender, ElapsedEventArgs elapsedEventArgs)
        {
            Debug.Log(string.Format("[EnergyRefiller] {0}: 1 energy is refilled | {1}/{2}",
                GetTimestamp, _energy.Value + 1, _maxEnergy.Value));

            // The next unit starts now; while paused only the app-clock start moves, because the
            // realtime start is rebased on resume.
            if (_isPaused == false)
            {
                _unitRefillStartTime = _realtimeSinceStartup;
                _unitRefillStartDateTime = App.Instance.CurrentTime;
            }
            else
            {
                _unitRefillStartDateTime = App.Instance.CurrentTime;
            }

            _energy.Change(_energy.Value + 1);
        }

        private void StartRefilling(float firstRemainingTime)
        {
            Debug.Log(string.Format("[EnergyRefiller] {0}: Refilling is started...", GetTimestamp));

            StartRefillingHelper(firstRemainingTime);

            _realtimeSinceStartup = Time.realtimeSinceStartup;
            if (_isPaused == false)
            {
                if (firstRemainingTime > 0f)
                {
                    // Backdates the realtime start so the spent part already counts: a 300 s
                    // recharge with 120 s remaining puts the start 180 s earlier.
                    _unitRefillStartTime = _realtimeSinceStartup - (_gameSettings.EnergyRechargeTime - firstRemainingTime);
                }
                else
                {
                    _unitRefillStartTime = _realtimeSinceStartup;
                }
                _unitRefillStartDateTime = App.Instance.CurrentTime;
            }
            else
            {
                _unitRefillStartDateTime = App.Instance.CurrentTime;
            }
        }

        private void StartRefillingHelper(float firstRemainingTime)
        {
            if (_energy.Value >= _maxEnergy.Value)
            {
                return;
            }

            // A positive first time gives a one-shot interval for the partly spent unit, e.g. 120
            // s becomes 120000 ms; otherwise the full recharge time repeats.
            if (firstRemainingTime > 0f)
            {
                _timer.Interval = firstRemainingTime * 1000;
                _timer.AutoReset = false;
            }
            else
            {
                _timer.Interval = _gameSettings.EnergyRechargeTime * 1000;
                _timer.AutoReset = true;
            }
            _timer.Enabled = true;
        }
    }
}
