/*
 * Keeps a Slider and an integer InputField in sync around one int clamped to _min.._max. Each
 * frame it polls both controls and passes every accepted value to a single callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Battle.SphereField {
	[AddComponentMenu("Minonix/Battle/SphereField/Sphere Field Debug Slider")]
	public class SphereFieldDebugSlider : MonoBehaviour {
		[SerializeField]
		private InputField _input;
		[SerializeField]
		private Slider _slider;
		[SerializeField]
		private int _min;
		[SerializeField]
		private int _max = 100;

		private int _value;
		private int _inputValue;

		private Action<int> _action;

		private void Awake() {
			_slider.minValue = _min;
			_slider.maxValue = _max;
			_slider.wholeNumbers = true;
			_input.contentType = InputField.ContentType.IntegerNumber;
			// The limit is the digit count of _max, so a _max of 100 allows 3 characters.
			_input.characterLimit = _max.ToString().Length;
		}

		private void Update() {
			if (_value != (int)_slider.value) {
				Value = (int)_slider.value;
			}

			// Text that does not parse, such as an empty field, yields 0. With a value of 50 and
			// _min 0, clearing the field therefore snaps the value to 0.
			int.TryParse(_input.text, out _inputValue);
			if (_value != _inputValue) {
				Value = _inputValue;
			}
		}

		public int Value {
			get { return _value; }
			set {
				_value = Mathf.Clamp(value, _min, _max);
				_slider.value = _value;
				_input.text = _value.ToString();

				if (_action != null) {
					_action(_value);
				}
			}
		}

		public void SetValueChangedCallback(Action<int> callback) {
			_action = callback;
		}
	}
}
