/*
 * Describes a circular scrolling list that scrolls either vertically or horizontally. It exposes
 * the item data and the vectors bounding the canvas, the unit and the shift. It also exposes
 * tuning values for scale, sliding, angularity and detaching, along with pointer handlers and
 * centering that the scrolling code drives.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.CircularScrollingList
{
    public enum CircleListScrollDirection
    {
        Vertical,
        Horizontal
    }

    /// <summary>
    /// Items is the visible item count and ItemsData is the data count, and the two are separate
    /// properties, so they can differ.
    /// </summary>
    public interface ICircleList<U>
    {
        List<U> ItemsData { get; }

        Vector2 CanvasMaxPosL { get; }
        Vector2 UnitPosL { get; }
        Vector2 LowerBoundPosL { get; }
        Vector2 UpperBoundPosL { get; }
        Vector2 RangeBoundPosL { get; }
        Vector2 ShiftBoundPosL { get; }

        float ChangeCurrentItemPercent { get; }

        /// <summary>
        /// This is the only property with a setter, which lets callers replace the start positions,
        /// keyed by int, that the list uses.
        /// </summary>
        Dictionary<int, Vector3> ItemsStartPositions { get; set; }

        int CircleListItemsCount { get; }
        int CircleListItemsDataCount { get; }
        int CentralItemIndex { get; }

        CircleListScrollDirection Direction { get; }
        float ScaleFactor { get; }
        float SlidingFactor { get; }
        int SlidingFrames { get; }
        float Angularity { get; }
        float DetachShiftPx { get; }
        bool AlignToCenter { get; }
        bool NeedToAlignToCenter { get; }

        void AlignToCenterSlide();
        U GetItemData(int id);
        U GetCentralItemData();

        void MouseDown();
        void MouseUp();
        void MouseDrag();
        /// <summary>
        /// The flag picks which of the two directions all items move in.
        /// </summary>
        void MoveAllOn(bool upRight);
    }
}
