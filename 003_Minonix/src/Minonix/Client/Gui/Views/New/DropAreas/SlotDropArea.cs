/*
 * A drop target that accepts every item and does nothing when items enter, exit or are dropped, so
 * any dragged item can land on it.
 */
using Minonix.Client.Gui.Widgets.tk2d;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New.DropAreas
{
    public class SlotDropArea : DropArea
    {
        #region implemented abstract members of DropArea

        public override void ItemEnterCallback()
        {
            // do nothing
        }

        public override void ItemExitCallback()
        {
            // do nothing
        }

        public override void ItemDropCallback()
        {
            // do nothing
        }

        public override bool IsDropAccepted(Object item)
        {
            return true;
        }

        #endregion

    }
}
