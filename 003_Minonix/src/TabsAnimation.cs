/*
 * Slides each child of a tab container up by the container's height and back to where it started.
 * Awake records each child and its local position once. HideTabs and ShowTabs stop running tweens
 * on a tab, then either set its position at once or tween it there over 0.5 s. Keypad plus and
 * minus call them without animation.
 */
using UnityEngine;

public class TabsAnimation : MonoBehaviour {

    [SerializeField] private RectTransform _tabContainer;

    private float _tabsHeight;
    private Transform[] _tabs;
    private Vector3[] _tabInitPositions;

    void Awake()
    {
        if (_tabContainer == null)
        {
            // Without a container, no tabs or positions are recorded.
            return;
        }

        // The height is read once, so the hide distance stays fixed even if the container is
        // resized later.
        _tabsHeight = _tabContainer.rect.height;

        var parent = _tabContainer.transform;
        var tabCount = parent.childCount;
        _tabs = new Transform[tabCount];
        _tabInitPositions = new Vector3[tabCount];

        for (var i = 0; i < tabCount; i++)
        {
            _tabs[i] = parent.GetChild(i);
            _tabInitPositions[i] = _tabs[i].localPosition;
        }
    }

    void OnDisable()
    {
        for (int i = 0; i < _tabs.Length; i++)
        {
            // Stops in-progress slides when the component is disabled, leaving the tabs wherever
            // they had reached.
            Go.killAllTweensWithTarget(_tabs[i]);
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            ShowTabs(false);
        }
        else if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            HideTabs(false);
        }
    }

    public void HideTabs(bool animated)
    {
        for (int i = 0; i < _tabs.Length; i++)
        {
            // An earlier slide is killed first so it cannot keep moving the tab after the new
            // target is set.
            Go.killAllTweensWithTarget(_tabs[i]);

            // For example, a tab recorded at (0, 10, 0) in an 80-high container moves to (0, 90,
            // 0).
            var targetPostion = _tabInitPositions[i] + Vector3.up * _tabsHeight;
            if (animated)
            {
                Go.to(_tabs[i], 0.5f, new GoTweenConfig().localPosition(targetPostion));
            }
            else
            {
                _tabs[i].localPosition = targetPostion;
            }
        }
    }

    public void ShowTabs(bool animated)
    {
        for (int i = 0; i < _tabs.Length; i++)
        {
            Go.killAllTweensWithTarget(_tabs[i]);

            var targetPostion = _tabInitPositions[i];
            if (animated)
            {
                Go.to(_tabs[i], 0.5f, new GoTweenConfig().localPosition(targetPostion));
            }
            else
            {
                _tabs[i].localPosition = targetPostion;
            }
        }
    }

}
