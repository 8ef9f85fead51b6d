using UnityEngine;

namespace Minonix.Client.Gui.Widgets.tk2d
{
    /// <summary>
    /// A place a dragged scroll view item can be dropped on. Rect is the world-space area of the
    /// collider, taken at Start and again on RecalculateBounds after the layout moves.
    /// </summary>
    public abstract class DropArea : MonoBehaviour
    {
        public Rect Rect { get; private set; }

        public abstract void ItemEnterCallback();

        public abstract void ItemExitCallback();

        public abstract void ItemDropCallback();

        public abstract bool IsDropAccepted(Object item);

        public void RecalculateBounds()
        {
            var bounds = GetComponent<Collider>().bounds;
            Rect = new Rect(bounds.min.x, bounds.min.y, bounds.size.x, bounds.size.y);
        }

        protected virtual void Start()
        {
            RecalculateBounds();
        }

        protected virtual void OnDestroy()
        {
        }
    }
}
