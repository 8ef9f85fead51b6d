// Stand-in for 2D Toolkit (tk2d) UI, written from the program's calls: buttons (tk2dUIItem, tapped
// with SimulateClick or pressed by a finger on its collider), toggle buttons and groups, progress bar, scrollable area and bar, layouts and
// masks, as state holders that raise their events.
using System;
using System.Collections.Generic;
using UnityEngine;

public struct tk2dUITouch
{
	public Vector2 position;
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action OnRelease;
	public event Action<tk2dUIItem> OnClickUIItem;

	public tk2dUITouch Touch { get; set; }

	/// <summary>
	/// A full tap: press (OnDown), lift over the item (OnUp), OnClick, OnClickUIItem, then OnRelease.
	/// The host's "tap" uses this too.
	/// </summary>
	public void SimulateClick()
	{
		if (OnDown != null) OnDown();
		if (OnUp != null) OnUp();
		if (OnClick != null) OnClick();
		if (OnClickUIItem != null) OnClickUIItem(this);
		if (OnRelease != null) OnRelease();
	}

	/// <summary>A finger put down on the item's collider (the object the camera's ray hits, as the UI manager finds it).</summary>
	private void OnMouseDown()
	{
		if (OnDown != null) OnDown();
	}

	/// <summary>The finger lifted: still over the item it is a click (OnUp, OnClick, OnClickUIItem), then OnRelease.</summary>
	private void OnMouseUp()
	{
		if (Physics.UnderPointer(Input.mousePosition) == gameObject)
		{
			if (OnUp != null) OnUp();
			if (OnClick != null) OnClick();
			if (OnClickUIItem != null) OnClickUIItem(this);
		}
		if (OnRelease != null) OnRelease();
	}

	/// <summary>Re-reads the parent item after a reparent; items here keep no parent link.</summary>
	public void UpdateParent()
	{
	}
}

public class tk2dUIBaseItemControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
}

public class tk2dUIToggleButton : tk2dUIBaseItemControl
{
	private bool _isOn;
	private tk2dUIItem _hooked;

	/// <summary>Set by the group that holds the button: a tap then selects it instead of flipping it.</summary>
	internal tk2dUIToggleButtonGroup group;

	public event Action<tk2dUIToggleButton> OnToggle;

	public bool IsOn
	{
		get { return _isOn; }
		set
		{
			if (_isOn != value)
			{
				_isOn = value;
				if (OnToggle != null) OnToggle(this);
			}
		}
	}

	private void OnEnable() { Hook(); }
	private void Start() { Hook(); }

	private void OnDisable()
	{
		if (_hooked != null) _hooked.OnClick -= ButtonClick;
		_hooked = null;
	}

	private void Hook()
	{
		if (uiItem == null) uiItem = GetComponent<tk2dUIItem>();
		if (uiItem != null && _hooked != uiItem)
		{
			OnDisable();
			_hooked = uiItem;
			uiItem.OnClick += ButtonClick;
		}
	}

	protected virtual void ButtonClick()
	{
		if (group != null) group.Select(this);
		else IsOn = !IsOn;
	}
}

public class tk2dUIToggleControl : tk2dUIToggleButton
{
	/// <summary>Raised after a tap has flipped the control (not when code sets IsOn).</summary>
	public event Action OnSimpleClick;

	protected override void ButtonClick()
	{
		base.ButtonClick();
		if (OnSimpleClick != null) OnSimpleClick();
	}
}

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	[SerializeField] private tk2dUIToggleButton[] toggleBtns = new tk2dUIToggleButton[0];
	private int _selectedIndex;

	public event Action<tk2dUIToggleButtonGroup> OnChange;

	public tk2dUIToggleButton[] ToggleBtns { get { return toggleBtns; } }

	public tk2dUIToggleButton SelectedToggleButton
	{
		get { return _selectedIndex >= 0 && _selectedIndex < toggleBtns.Length ? toggleBtns[_selectedIndex] : null; }
	}

	/// <summary>Turns the button at the index on and the others off; -1 selects none. Raises OnChange when it changes.</summary>
	public int SelectedIndex
	{
		get { return _selectedIndex; }
		set
		{
			var changed = _selectedIndex != value;
			_selectedIndex = value;
			for (var i = 0; i < toggleBtns.Length; i++)
			{
				if (toggleBtns[i] != null) toggleBtns[i].IsOn = i == value;
			}
			if (changed && OnChange != null) OnChange(this);
		}
	}

	private void Awake()
	{
		AddNewToggleButtons(toggleBtns);
	}

	/// <summary>When it first shows, the group raises OnChange for the tab it selects.</summary>
	private void Start()
	{
		if (_selectedIndex >= 0 && OnChange != null) OnChange(this);
	}

	public void AddNewToggleButtons(tk2dUIToggleButton[] newToggleBtns)
	{
		toggleBtns = newToggleBtns;
		foreach (var button in toggleBtns)
		{
			if (button != null) button.group = this;
		}
		for (var i = 0; i < toggleBtns.Length; i++)
		{
			if (toggleBtns[i] != null) toggleBtns[i].IsOn = i == _selectedIndex;
		}
	}

	internal void Select(tk2dUIToggleButton button)
	{
		var index = Array.IndexOf(toggleBtns, button);
		if (index >= 0) SelectedIndex = index;
	}
}

public class tk2dUIProgressBar : MonoBehaviour
{
	private float _value;

	public tk2dSlicedSprite slicedSpriteBar;
	public tk2dBaseSprite clippedSpriteBar;

	/// <summary>The fill, from 0 to 1.</summary>
	public float Value
	{
		get { return _value; }
		set { _value = Mathf.Clamp01(value); }
	}
}

public class tk2dUIScrollbar : MonoBehaviour
{
	private float _value;

	public tk2dUIItem upButton;
	public tk2dUIItem downButton;
	public tk2dUIItem thumbBtn;
	public float scrollBarLength = 200;
	public float thumbLength = 20;
	public float buttonUpDownScrollDistance = 10;

	public event Action<tk2dUIScrollbar> OnScroll;

	public float Value
	{
		get { return _value; }
		set
		{
			SetScrollPercentWithoutEvent(value);
			if (OnScroll != null) OnScroll(this);
		}
	}

	public virtual void SetScrollPercentWithoutEvent(float newScrollPercent)
	{
		_value = Mathf.Clamp01(newScrollPercent);
	}

	public virtual void OnChangeScrollableAreaLength(float contentLength, float visibleAreaLength)
	{
	}

	protected virtual void ScrollUpButtonDown()
	{
		Value -= buttonUpDownScrollDistance / scrollBarLength;
	}

	protected virtual void ScrollDownButtonDown()
	{
		Value += buttonUpDownScrollDistance / scrollBarLength;
	}

	private void OnEnable()
	{
		if (upButton != null) upButton.OnDown += ScrollUpButtonDown;
		if (downButton != null) downButton.OnDown += ScrollDownButtonDown;
	}

	private void OnDisable()
	{
		if (upButton != null) upButton.OnDown -= ScrollUpButtonDown;
		if (downButton != null) downButton.OnDown -= ScrollDownButtonDown;
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public enum Axes
	{
		XAxis,
		YAxis
	}

	private float _contentLength;
	private float _value;

	public Axes scrollAxes = Axes.YAxis;
	public GameObject contentContainer;
	public tk2dUIItem backgroundUIItem;
	public tk2dUIScrollbar scrollBar;
	public bool allowDropOutBorders = true;
	public bool allowScrollWheel = true;
	public bool allowSwipeScrolling = true;

	public event Action<tk2dUIScrollableArea> OnScroll;

	public float VisibleAreaLength { get; set; } = 1;

	public tk2dUILayout BackgroundLayoutItem
	{
		get { return backgroundUIItem != null ? backgroundUIItem.GetComponent<tk2dUILayout>() : null; }
	}

	public float ContentLength
	{
		get { return _contentLength; }
		set
		{
			_contentLength = value;
			if (scrollBar != null) scrollBar.OnChangeScrollableAreaLength(_contentLength, VisibleAreaLength);
		}
	}

	/// <summary>The scroll position, from 0 (start) to 1 (end); a change raises OnScroll.</summary>
	public float Value
	{
		get { return _value; }
		set
		{
			if (_value == Mathf.Clamp01(value)) return;
			_value = Mathf.Clamp01(value);
			if (scrollBar != null) scrollBar.SetScrollPercentWithoutEvent(_value);
			if (OnScroll != null) OnScroll(this);
		}
	}
}

[Serializable]
public class tk2dUILayoutItem
{
	public bool fixedSize;
	public float sizeProportion = 1;
	public bool snapLeft;
	public bool snapRight;
	public bool snapTop;
	public bool snapBottom;
	public tk2dUILayout layout;
	public GameObject gameObj;
}

public class tk2dUILayout : MonoBehaviour
{
	[SerializeField] private Vector3 bMin = new Vector3(0, -50, 0);
	[SerializeField] private Vector3 bMax = new Vector3(50, 0, 0);

	public List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem>();

	public Vector3 GetMinBounds() { return bMin; }
	public Vector3 GetMaxBounds() { return bMax; }

	public void SetBounds(Vector3 pMin, Vector3 pMax)
	{
		bMin = pMin;
		bMax = pMax;
	}

	public void Reshape(Vector3 dMin, Vector3 dMax, bool updateChildren)
	{
		bMin += dMin;
		bMax += dMax;
	}
}

public class tk2dUILayoutContainerSizer : tk2dUILayout
{
	public bool horizontal;

	public int ItemCount { get { return layoutItems.Count; } }

	public void AddLayout(tk2dUILayout layout, tk2dUILayoutItem item)
	{
		AddLayoutAtIndex(layout, item, layoutItems.Count);
	}

	public void AddLayoutAtIndex(tk2dUILayout layout, tk2dUILayoutItem item, int index)
	{
		item.layout = layout;
		item.gameObj = layout.gameObject;
		layoutItems.Insert(index, item);
	}
}

public class tk2dUIMask : MonoBehaviour
{
	public Vector2 size = new Vector2(1, 1);
}

public class tk2dUIDragItem : tk2dUIBaseItemControl
{
	/// <summary>A finger held down on the item drags it: its touch follows the pointer.</summary>
	protected virtual void OnMouseDrag()
	{
		uiItem.Touch = new tk2dUITouch { position = Input.mousePosition };
		UpdateBtnPosition();
	}

	protected virtual void UpdateBtnPosition()
	{
		transform.position = CalculateNewPos();
	}

	protected virtual Vector3 CalculateNewPos()
	{
		return transform.position;
	}
}

public class tk2dUIManager : MonoBehaviour
{
	private static tk2dUIManager _instance;

	public static tk2dUIManager Instance
	{
		get
		{
			if (_instance == null) _instance = new GameObject("tk2dUIManager").AddComponent<tk2dUIManager>();
			return _instance;
		}
	}

	public Camera GetUICameraForControl(GameObject go)
	{
		return Camera.main;
	}
}

public class tk2dUIAudioManager : MonoBehaviour
{
}

public class tk2dUITweenItem : tk2dUIBaseItemControl
{
}
