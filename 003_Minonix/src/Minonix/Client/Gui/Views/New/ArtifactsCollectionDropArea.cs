/*
 * Drop area that accepts only artifact card views and does nothing on enter, exit or drop.
 */
using Minonix.Client.Gui.Widgets.tk2d;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class ArtifactsCollectionDropArea: DropArea
    {
        public override void ItemEnterCallback()
        {
        }

        public override void ItemExitCallback()
        {
        }

        public override void ItemDropCallback()
        {
        }

        public override bool IsDropAccepted(Object item)
        {
            return item is ArtifactCardView;
        }
    }
}
