/*
 * A debug panel for the sphere field that opens and closes from a single button. Awake registers
 * the toggle buttons, connects each chance slider to SetSphereChance for one SphereType, and
 * starts the panel hidden. Show subscribes to toggle changes, passes the selected toggle index to
 * the field's construct mode and copies the field's current chances into the sliders. Hide removes
 * that subscription and turns construct mode off. Opening and closing are scale tweens, and the
 * content is deactivated only after the shrink tween finishes.
 */
using Minonix.Client.Battle.SphereField.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Battle.SphereField {
	[AddComponentMenu("Minonix/Battle/SphereField/Sphere Field Debug")]
	public class SphereFieldDebug : MonoBehaviour {
		[SerializeField]
		private tk2dUIToggleButtonGroup _sphereButtonsGroup;
		[SerializeField]
		private BaseSphereField _sphereField;

		[SerializeField]
		private tk2dUIItem _button;
		[SerializeField]
		private Text _buttonText;

		[SerializeField]
		private GameObject _hidingContent;

		[SerializeField, Space(10)]
		private SphereFieldDebugSlider _simpleChance;
		[SerializeField]
		private SphereFieldDebugSlider _healChance;
		[SerializeField]
		private SphereFieldDebugSlider _bombChance;

		[SerializeField]
		private SphereFieldDebugSlider _hBombChance;
		[SerializeField]
		private SphereFieldDebugSlider _vBombChance;
		[SerializeField]
		private SphereFieldDebugSlider _lBombChance;

		private void Awake() {
			// The true argument also collects inactive child buttons, and selecting index 0 gives
			// Show a valid index to pass to construct mode.
			_sphereButtonsGroup.AddNewToggleButtons(_sphereButtonsGroup.GetComponentsInChildren<tk2dUIToggleButton>(true));
			_sphereButtonsGroup.SelectedIndex = 0;

			_button.OnClick += ButtonOnClick;
			_healChance.SetValueChangedCallback((chance) => {
				_sphereField.SetSphereChance(SphereType.Heal, chance);
			});
			_simpleChance.SetValueChangedCallback((chance) => {
				_sphereField.SetSphereChance(SphereType.Simple, chance);
			});
			_bombChance.SetValueChangedCallback((chance) => {
				_sphereField.SetSphereChance(SphereType.Bomb, chance);
			});
			_hBombChance.SetValueChangedCallback((chance) => {
				_sphereField.SetSphereChance(SphereType.HorizontalBomb, chance);
			});
			_vBombChance.SetValueChangedCallback((chance) => {
				_sphereField.SetSphereChance(SphereType.VerticalBomb, chance);
			});
			_lBombChance.SetValueChangedCallback((chance) => {
				_sphereField.SetSphereChance(SphereType.LightningBomb, chance);
			});

			// Starting hidden also runs DisableConstructMode and leaves OnChange unsubscribed
			// until the first Show.
			Hide();
		}

		private void OnDestroy() {
			// Stops a running show or hide tween so its completion callback does not touch the
			// content after this component is gone.
			Go.killAllTweensWithTarget(_hidingContent.transform);
			_button.OnClick -= ButtonOnClick;
		}

		public void Show() {
			_hidingContent.SetActive(true);
			_buttonText.text = "Close";
			Go.to(_hidingContent.transform, 0.25f, new GoTweenConfig().scale(1f).setEaseType(GoEaseType.BackOut));
			// Subscribed only while the panel is open, so changing the toggle selection while it
			// is closed does not change construct mode.
			_sphereButtonsGroup.OnChange += SphereButtonsGroupOnOnChange;
			_sphereField.EnableConstructMode(_sphereButtonsGroup.SelectedIndex);

			// Writing each slider's Value runs the callback wired in Awake, so every chance is
			// clamped to the slider's range and sent back to the field.
			GetSphereChances();
		}

		public void Hide() {
			_buttonText.text = "Stones";
			Go.to(_hidingContent.transform, 0.25f, new GoTweenConfig().scale(0.01f).setEaseType(GoEaseType.CubicOut).onComplete((tween) => {
				// Until this runs, activeSelf stays true, so a click during the shrink tween calls
				// Hide again instead of Show.
				_hidingContent.SetActive(false);
			}));
			_sphereButtonsGroup.OnChange -= SphereButtonsGroupOnOnChange;
			_sphereField.DisableConstructMode();
		}

		private void ButtonOnClick() {
			if (_hidingContent.activeSelf) {
				Hide();
			} else {
				Show();
			}
		}

		private void SphereButtonsGroupOnOnChange(tk2dUIToggleButtonGroup tk2dUiToggleButtonGroup) {
			_sphereField.EnableConstructMode(tk2dUiToggleButtonGroup.SelectedIndex);
		}

		private void GetSphereChances() {
			_simpleChance.Value = _sphereField.GetSphereChance(SphereType.Simple);
			_healChance.Value = _sphereField.GetSphereChance(SphereType.Heal);
			_bombChance.Value = _sphereField.GetSphereChance(SphereType.Bomb);

			_hBombChance.Value = _sphereField.GetSphereChance(SphereType.HorizontalBomb);
			_vBombChance.Value = _sphereField.GetSphereChance(SphereType.VerticalBomb);
			_lBombChance.Value = _sphereField.GetSphereChance(SphereType.LightningBomb);
		}
	}
}
