/*
 * Shows a large preview of a guardian or spell while the player holds the pointer on this object.
 * Every frame it polls the mouse, and a press that hits the object's collider starts a timer.
 * Holding for HoldTime shows the big icon for the current data, and any frame without the button
 * down hides it. The big icons are created on first use and reused after that.
 */
using System;
using Minonix.Client.Core;
using Gui.Views.Elements.Domain;
using Gui.Views.Elements.Guardians;
using Gui.Views.Elements.Spells;
using Scripts.Factory;
using UnityEngine;

namespace Gui.Views.Popup.ArtifactRequestPopup
{
	[RequireComponent(typeof(Collider))]
	public sealed class PopupCardController : BaseBehaviour
	{
		/// <summary>
		/// Seconds of holding before the preview shows. It is measured with realtimeSinceStartup,
		/// so time scale has no effect.
		/// </summary>
		private const float HoldTime = 0.5f;
		
		private UnitFactory _guardianFactory;
		private SpellFactory _spellFactory;
		
		private ElementData _data;
		
		private BoxCollider _collider;

		private Boolean _isPressed;
		private Boolean _isHold;
		private Single _pressTime;

		private BigGuardianIconView _guardianIconView;
		private BigSpellIconView _spellIconView;
		
		private Camera _camera;

		public void ApplyModel(ElementData data)
		{
			_data = data;
		}
		
		protected override void OnAwake()
		{
			base.OnAwake();

			// Uses the first tk2dCamera found for the raycast in IsHitted.
			_camera = FindObjectOfType<tk2dCamera>().ScreenCamera;
			_guardianFactory = new UnitFactory();
			_spellFactory = new SpellFactory();
		}

		protected override void OnUpdate()
		{
			if (Input.GetMouseButtonDown(0))
			{
				OnPress();
			}
			else if (Input.GetMouseButton(0))
			{
				OnHold();
			}
			else
			{
				// Runs on every frame the button is up, so the preview hides as soon as the button
				// is released.
				OnRelease();
			}
		}

		protected override void OnReleaseResources()
		{
			_guardianFactory.Dispose();
			_spellFactory.Dispose();
			
			base.OnReleaseResources();
		}
		
		private void OnDisable()
		{
			// Hides a preview left open when the object is disabled mid-hold.
			if (_isPressed)
			{
				OnRelease();
			}
		}

		private void OnPress()
		{
			// Presses outside this collider start nothing, so each cell reacts only to its own
			// presses.
			if (!IsHitted())
			{
				return;
			}
			
			_pressTime = Time.realtimeSinceStartup;
			_isPressed = true;
			_isHold = false;
		}
		
		private void OnHold()
		{
			// If the pointer slides off, this returns early and a preview already shown stays
			// until release.
			if (!IsHitted())
			{
				return;
			}

			if (!_isPressed)
			{
				return;
			}

			if (_isHold)
			{
				return;
			}
			
			// For example, after a press at 10.0 s, a frame at 10.3 s returns and a frame at 10.5
			// s shows the preview. _isHold then stops repeats until the next press.
			if (Time.realtimeSinceStartup - _pressTime < HoldTime)
			{
				return;
			}

			_isHold = true;

			// Guardian data is checked first and returns; data of neither type shows nothing.
			GuardianData guardianData = _data as GuardianData;
			if (guardianData != null)
			{
				if (_guardianIconView == null)
				{
					_guardianIconView = _guardianFactory.GetBigIconView();
					_guardianIconView.transform.parent = transform;
					_guardianIconView.transform.localScale = Vector3.one * 0.5f;
					_guardianIconView.transform.localPosition = new Vector3(1.7f, 2f ,-1f);
				}

				_guardianIconView.gameObject.SetActive(true);
				_guardianIconView.ApplyModel(guardianData);
				return;
			}

			SpellData spellData = _data as SpellData;
			if (spellData != null)
			{
				if (_spellIconView == null)
				{
					_spellIconView = _spellFactory.GetBigIconView();
					_spellIconView.transform.parent = transform;
					_spellIconView.transform.localScale = Vector3.one * 0.5f;
					_spellIconView.transform.localPosition = new Vector3(1.7f, 2f, -1f);
				}

				_spellIconView.gameObject.SetActive(true);
				_spellIconView.ApplyModel(spellData);
			}
		}
		
		private void OnRelease()
		{
			if (_guardianIconView != null && _guardianIconView.gameObject.activeSelf)
			{
				_guardianIconView.gameObject.SetActive(false);
			}
			
			if (_spellIconView != null && _spellIconView.gameObject.activeSelf)
			{
				_spellIconView.gameObject.SetActive(false);
			}

			_isPressed = false;
		}

		private Boolean IsHitted()
		{
			Ray ray = _camera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			// Tests only this object's collider, with no distance limit.
			Boolean isHit = GetComponent<Collider>().Raycast(ray, out hit, float.PositiveInfinity);
			return isHit;
		}
	}
}
