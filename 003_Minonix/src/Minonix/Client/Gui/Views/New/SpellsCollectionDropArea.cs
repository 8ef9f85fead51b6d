/*
 * Drop area for the spell collection: IsDropAccepted returns true for any item, and the enter,
 * exit and drop callbacks are empty, so only the DropArea base behaviour applies.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Screens;
using Minonix.Client.Gui.Widgets.tk2d;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
    public class SpellsCollectionDropArea : DropArea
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
            return true;
        }
    }
}
