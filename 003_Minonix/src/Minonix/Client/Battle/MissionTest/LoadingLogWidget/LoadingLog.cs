/*
 * Keeps a two-column scrolling log in a Unity UI, where each row is a left-aligned event text
 * under one column transform and a right-aligned status text under another. The two are paired
 * only by their child index in those columns. AddEvent appends to both columns and scrolls to the
 * bottom, ChangeStatus rewrites only the newest status, and Clear destroys every row. Visibility
 * is the GameObject's active flag.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Minonix.Client.Battle.MissionTest.LoadingLogWidget {
  public class LoadingLog : MonoBehaviour {

    public bool IsVisible {
      get { return gameObject.activeSelf; }
    }

    public void Show() {
      gameObject.SetActive(true);
    }
    
    public void Hide() {
      gameObject.SetActive(false);
    }

    public void AddEvent(string eventText, EventStatus status, string customStatusText = null) {
      // The row index comes from the event column's child count, so names like event_0003 and
      // status_0003 line up only while both columns hold the same number of children.
      var eventIndex = _eventColTransform.childCount;

      var eventObj = new GameObject("event_" + eventIndex.ToString("0000"));
      // Passing false keeps the new object's local layout relative to the column instead of
      // preserving its world position.
      eventObj.transform.SetParent(_eventColTransform, false);
      eventObj.AddComponent<CanvasRenderer>();
      var eventText_ = eventObj.AddComponent<Text>();
      eventText_.alignment = TextAnchor.MiddleLeft;
      eventText_.font = _fontSettings.Face;
      eventText_.fontSize = _fontSettings.Size;
      eventText_.color = _fontSettings.Color;
      eventText_.text = eventText;

      var statusObj = new GameObject("status_" + eventIndex.ToString("0000"));
      statusObj.transform.SetParent(_statusColTransform, false);
      statusObj.AddComponent<CanvasRenderer>();
      var statusText = statusObj.AddComponent<Text>();
      statusText.alignment = TextAnchor.MiddleRight;
      statusText.font = _fontSettings.Face;
      statusText.fontSize = _fontSettings.Size;
      statusText.color = _fontSettings.Color;
      // A non-null custom string replaces the text derived from the status.
      statusText.text = customStatusText ?? status.GetText();

      // Forcing a canvas update first lets the scroll view account for the new row's size before
      // it scrolls.
      Canvas.ForceUpdateCanvases();
      _scrollRect.verticalNormalizedPosition = 0f; // bottom
    }

    // change for last event
    public void ChangeStatus(EventStatus status, string customStatusText = null) {
      if (_statusColTransform.childCount <= 0) {
        return;
      }
      // The last child of the status column is the most recent row.
      var statusObj = _statusColTransform.GetChild(_statusColTransform.childCount - 1).gameObject;
      var statusText = statusObj.GetComponent<Text>();
      statusText.text = customStatusText ?? status.GetText();
    }

    public void Clear() {
      for (var i = _eventColTransform.childCount - 1; i >= 0; --i) {
        // Destroy takes effect at the end of the frame, so the children still count until then.
        Destroy(_eventColTransform.GetChild(i).gameObject);
      }
      for (var i = _statusColTransform.childCount - 1; i >= 0; --i) {
        Destroy(_statusColTransform.GetChild(i).gameObject);
      }
    }

    /// <summary>
    /// Holds the font, size and color applied to every new row, set in the inspector.
    /// </summary>
    [Serializable]
    private class FontSettings {
      [SerializeField]
      private Color _color;
      [SerializeField]
      private Font _face;
      [SerializeField]
      private int _size;

      public Color Color {
        get { return _color; }
        set { _color = value; }
      }

      public Font Face {
        get { return _face; }
        set { _face = value; }
      }

      public int Size {
        get { return _size; }
        set { _size = value; }
      }
    }

    [SerializeField]
    private RectTransform _eventColTransform;
    [SerializeField]
    private RectTransform _statusColTransform;

    [SerializeField]
    private FontSettings _fontSettings;
    [SerializeField]
    private ScrollRect _scrollRect;

    /// <summary>
    /// Keys L, S and C add a placeholder in-progress event, mark the last event Ok, and clear the
    /// log.
    /// </summary>
    private void Update() {
      if (Input.GetKeyDown(KeyCode.L)) {
        AddEvent("Some event", EventStatus.InProgress);
      }
      if (Input.GetKeyDown(KeyCode.S)) {
        ChangeStatus(EventStatus.Ok);
      }
      if (Input.GetKeyDown(KeyCode.C)) {
        Clear();
      }
    }

  } // LoadingLog

} // namespace
