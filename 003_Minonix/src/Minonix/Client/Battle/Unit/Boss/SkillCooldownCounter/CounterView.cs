/*
 * Displays a boss skill's cooldown as an icon, a progress bar and a turn count, and relays mouse
 * interaction on it as events carrying the skill. Init reads the cooldown length from the skill's
 * trigger amount and sets the starting count. Assigning RemainingTurns clamps the value and, on
 * reaching zero, enters a charged state that blocks further assignments until Triggering resets
 * the count to the full cooldown. The _entered flag pairs press, drag-over, release and exit so
 * each gesture raises matching events.
 */
using System;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using JetBrains.Annotations;
using Motor.Model;
using UnityEngine;
using LogType = Minonix.Core.Logger.LogType;
using UnityEngine.UI;

namespace Minonix.Client.Battle.Unit.Boss.SkillCooldownCounter
{
    public class CounterView : MonoBehaviour
    {
        [SerializeField, UsedImplicitly] private Transform _iconContainer;
        [SerializeField, UsedImplicitly] private tk2dBaseSprite _iconSprite;
        [SerializeField, UsedImplicitly] private ProgressBarView _progressBar;
        [SerializeField, UsedImplicitly] private Text _remainingTurnsText;
        [SerializeField, UsedImplicitly] private GameObject _chargedGlow;

        public event Action<CounterView, Skill> OnDown;
        public event Action<CounterView, Skill> OnUp;
        public event Action<CounterView, Skill> OnOver;
        public event Action<CounterView, Skill> OnExit;

        private Animator _animator;
        private Skill _skill;
        private int _cooldown;
        private int _remainingTurns;
        private bool _charged;
        private bool _entered;

        public int RemainingTurns
        {
            get { return _remainingTurns; }
            set
            {
                if (_charged)
                {
                    LogService.Error(this, LogType.None, "Triggering method hasn't yet been called after charging");
                    return;
                }

                // Example with a cooldown of 3: a value of -2 becomes 0, and if the count was 1
                // the view becomes charged; if it was already 0, no second Charge trigger fires.
                var correctedValue = Mathf.Clamp(value, 0, _cooldown);
                if (correctedValue == 0 && correctedValue != _remainingTurns)
                {
                    SetCharged();
                }

                _remainingTurns = correctedValue;
                UpdateCounter();
            }
        }

        /// <summary>
        /// Uses the animator when remainingTurns is 0, so it needs Awake to have run first.
        /// </summary>
        public void Init(Skill skill, int remainingTurns)
        {
            _skill = skill;
            var iconId = skill.IconId;
            _cooldown = skill.Trigger.Amount;
            _remainingTurns = remainingTurns;
            _progressBar.Init(_remainingTurns/(float)_cooldown);
            UpdateCounter();

            if (remainingTurns == 0)
                SetCharged();

            if (!string.IsNullOrEmpty(iconId))
            {
                _iconSprite.SetSprite(iconId);
            }
            else
            {
                Debug.LogWarning("[CounterView] skill.IconId is empty for skill " + skill.Id);
            }
        }

        public void Triggering()
        {
            if (RemainingTurns != 0)
            {
                LogService.Error(this, LogType.None, "Not charged");
                return;
            }
            // Cleared before the assignment below, because the setter rejects every value while
            // charged.
            _charged = false;
            RemainingTurns = _cooldown;
            _animator.SetTrigger("Trigger");
        }

        [UsedImplicitly]
        private void Awake()
        {
            // Taken from this GameObject; Init, the setter and Triggering all fire triggers on it.
            _animator = GetComponent<Animator>();
        }

        private void UpdateCounter()
        {
            _progressBar.Progress = _remainingTurns/(float)_cooldown;
            _remainingTurnsText.text = _remainingTurns.ToString();
        }

        private void SetCharged()
        {
            _charged = true;
            _animator.SetTrigger("Charge");
        }

        private void OnRewindIconScaleComplete()
        {
            // Shows the count and progress bar again and hides the charged glow.
            SetProgressVisibility(true);
        }

        private void SetProgressVisibility(bool visible)
        {
            _remainingTurnsText.gameObject.SetActive(visible);
            _progressBar.gameObject.SetActive(visible);
            _chargedGlow.SetActive(!visible);
        }

        [UsedImplicitly]
        private void OnMouseDown()
        {
            _entered = true;
            if (OnDown != null)
                OnDown(this, _skill);
        }

        [UsedImplicitly]
        private void OnMouseUp()
        {
            _entered = false;
            if (OnUp != null)
                OnUp(this, _skill);
        }

        [UsedImplicitly]
        private void OnMouseOver()
        {
            // Raises OnOver once per press, and only if the left button is held on entering; a
            // press that began here already set _entered, so it raises nothing.
            if (!Input.GetMouseButton(0) || _entered)
                return;

            _entered = true;
            if (OnOver != null)
                OnOver(this, _skill);
        }

        [UsedImplicitly]
        private void OnMouseExit()
        {
            // Raises OnExit only when a press or drag-over is in progress.
            if (!_entered)
                return;

            _entered = false;
            if (OnExit != null)
                OnExit(this, _skill);
        }
    }
}
