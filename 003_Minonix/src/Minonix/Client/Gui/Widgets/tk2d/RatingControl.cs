using System;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.tk2d
{
    /// <summary>
    /// Row of stars: tapping star n sets Value to n (from 1) and raises ValueChanged.
    /// </summary>
    public class RatingControl : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIItem[] _stars;

        private Action[] _handlers;

        public event Action ValueChanged;

        public int Value { get; set; }

        private void OnEnable()
        {
            _handlers = new Action[_stars.Length];
            for (int i = 0; i < _stars.Length; i++)
            {
                var value = i + 1;
                _handlers[i] = () => OnStarClick(value);
                _stars[i].OnClick += _handlers[i];
            }
        }

        private void OnDisable()
        {
            for (int i = 0; i < _stars.Length; i++)
            {
                _stars[i].OnClick -= _handlers[i];
            }
        }

        private void OnStarClick(int value)
        {
            Value = value;
            if (ValueChanged != null) ValueChanged();
        }
    }
}
