/*
 * Lets the player pick a badge icon color from the toggles in a ToggleGroup and reports the choice
 * through ColorChanged. The toggle at index i stands for Badge.IconColors[i], so the child order
 * found in Awake must match that array. Awake subscribes to every toggle, and Dispose, which
 * OnDestroy also runs, removes those listeners.
 */
namespace Minonix.Client.Gui.Views.ClanBadges
{
  using System;
  using System.Linq;
  using JetBrains.Annotations;
  using UnityEngine;
  using UnityEngine.UI;
  using Random = UnityEngine.Random;

  public class IconColorPicker : MonoBehaviour, IDisposable
  {
    [SerializeField]
    [UsedImplicitlyAttribute]
    private ToggleGroup _toggleGroup;

    private Toggle[] _toggles;

    public event Action<Color> ColorChanged;

    public void SelectRandom()
    {
      // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length - 1.
      var rndIndex = Random.Range(0, Badge.IconColors.Length);
      SelectToggle(rndIndex);
    }

    public void SelectColor(Color color)
    {
      var index = Array.IndexOf(Badge.IconColors, color);
      // A color that is not in Badge.IconColors leaves the current selection unchanged.
      if (index >= 0)
      {
        SelectToggle(index);
      }
    }

    public void Dispose()
    {
      // Dispose does nothing when Awake never ran and _toggles is still null.
      if (_toggles != null)
      {
        foreach (var toggle in _toggles)
        {
          toggle.onValueChanged.RemoveListener(OnToggleChanged);
        }
      }
    }

    [UsedImplicitlyAttribute]
    private void Awake()
    {
      // Passing true also collects toggles on inactive children.
      _toggles = _toggleGroup.GetComponentsInChildren<Toggle>(true);
      foreach (var toggle in _toggles)
      {
        toggle.onValueChanged.AddListener(OnToggleChanged);
      }
    }

    private void OnToggleChanged(bool selected)
    {
      // Only a toggle being turned on is handled. The index comes from the group's active toggle,
      // because the listener does not receive the sender.
      if (selected)
      {
        var currentToggle = _toggleGroup.ActiveToggles().FirstOrDefault();
        if (currentToggle == null)
        {
          return;
        }

        var index = Array.IndexOf(_toggles, currentToggle);
        ColorChanged?.Invoke(Badge.IconColors[index]);
      }
    }

    private void SelectToggle(int index)
    {
      var toggle = _toggles[index];
      toggle.isOn = true;

      // While the picker is inactive in the hierarchy, this code clears the other toggles itself
      // and raises ColorChanged directly instead of going through OnToggleChanged.
      if (!gameObject.activeInHierarchy)
      {
        for (var i = 0; i < _toggles.Length; i++)
        {
          if (_toggles[i] != toggle)
          {
            _toggles[i].isOn = false;
          }
        }

        var color = Badge.IconColors[index];
        ColorChanged?.Invoke(color);
      }
    }

    private void SelectToggle(Color color)
    {
      
    }

    [UsedImplicitlyAttribute]
    private void OnDestroy()
    {
      Dispose();
    }
  }
}
