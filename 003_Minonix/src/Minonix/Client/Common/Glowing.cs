/*
 * Pulses a sprite's alpha between inspector-set bounds. Awake clamps the starting alpha into that
 * range, and Update then shifts it by speed times frame time each frame, reversing at either
 * bound.
 */
using UnityEngine;
using Minonix.Client.Core;

namespace Minonix.Client.Common
{
	/// <summary>
	/// Can be managed only throught inspector
	/// Sprite becomes glowing in time
	/// </summary>
	[RequireComponent(typeof(SpriteRenderer))]
	[AddComponentMenu("Minonix/Common/Glowing")]
	public class Glowing : MonoBehaviour
	{
		private SpriteRenderer _renderer;
		private Color _color;
		/// <summary>
		/// Starts false, so the sprite first fades toward _minAlpha.
		/// </summary>
		private bool _forward;
		
		[SerializeField] private float _minAlpha;
		[SerializeField] private float _maxAlpha = 1f;
		[SerializeField] private float _speed = 1f;

		private void Awake()
		{
			_renderer = GetComponent<SpriteRenderer>();
			_color = _renderer.color;
			_color.a = Mathf.Clamp(_color.a, _minAlpha, _maxAlpha);
			_renderer.color = _color;
		}
		
		private void Update()
		{
			if (_forward)
			{
				_color.a += _speed * Time.deltaTime;
			}
			else
			{
				_color.a -= _speed * Time.deltaTime;
			}

			_renderer.color = _color;

			// Alpha is not clamped after the step, so it can pass a bound by up to one frame's
			// change before turning back.
			if (_color.a >= _maxAlpha)
			{
				_forward = false;
			}
			else if (_color.a <= _minAlpha)
			{
				_forward = true;
			}
		}
	}
}
