/*
 * Value object holding the artifacts to list; the constructor gives a non-null, empty list.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Gui.Services;

namespace Gui.Views.Popup.ArtifactRequestPopup.Domain
{
	public sealed class AvailableArtifactData : IValueObject
	{
		public AvailableArtifactData()
		{
			Artifacts = new List<AvailableArtifactItemInfo>();
		}

		public String Name { get; set; }
		public Boolean IsDebug { get; set; }

		public List<AvailableArtifactItemInfo> Artifacts { get; set; }
	}
}
