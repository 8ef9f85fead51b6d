/*
 * Value object with only a name and a debug flag and no other data.
 */
using System;

using Minonix.Client.Gui.Services;

namespace Minonix.Client.Gui.Views.Popup.AskFriendsPopup
{
	public class AskFriendVo : IValueObject
	{
		#region Constructors

		public AskFriendVo()
		{
		}

		#endregion

		#region IValueObject

		public String Name { get; set; }
		public Boolean IsDebug { get; set; }

		#endregion
	}
}
