/*
 * Plays the max-level effect in one of three modes: hidden, playing the start animation, or
 * idling. After PlayMode, SetMode ignores further calls until the object is disabled. OnDisable,
 * including the one caused by HideMode, resets the mode to -1.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Views.Screens
{
    public class MaxLevelEvolve : MonoBehaviour
    {
        public const int HideMode = 0;
        public const int PlayMode = 1;
        public const int StayMode = 2;

        [SerializeField] private Animator[] _animators;
        [SerializeField] private GameObject[] _particles;

        private int _currentMode = -1;

        public void SetMode(int mode)
        {
            // Once playing, requests are ignored. For example, RevertChanges' HideMode has no
            // effect until the object is disabled.
            if (_currentMode == PlayMode)
            {
                return;
            }
            _currentMode = mode;
            if (mode == PlayMode)
            {
                gameObject.SetActive(true);
                // Animators and particles are paired by index, so _particles needs at least as
                // many entries as _animators.
                for (var i = 0; i < _animators.Length; i++)
                {
                    _animators[i].Play("start_max_level");
                    _particles[i].SetActive(true);
                }
            }
            if (mode == StayMode)
            {
                gameObject.SetActive(true);
                for (var i = 0; i < _animators.Length; i++)
                {
                    _animators[i].Play("idle_max_level");
                    _particles[i].SetActive(false);
                }
            }
            if (mode == HideMode)
            {
                gameObject.SetActive(false);
            }
        }

        private void OnDisable()
        {
            _currentMode = -1;
        }
    }
}
