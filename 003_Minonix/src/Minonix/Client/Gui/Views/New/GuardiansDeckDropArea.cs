/*
 * Drop area for the guardian deck whose acceptance follows DropEnabled, false until set; enter,
 * exit and drop do nothing.
 */
using Minonix.Client.Gui.Widgets.tk2d;
using UnityEngine;

namespace Minonix.Client.Gui.Views.New
{
	public class GuardiansDeckDropArea : DropArea
	{
		public bool DropEnabled { get; set; }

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
			return DropEnabled;
		}
	}
}
