/*
 * One listed artifact with the player's elements that use it. EvolvedElements starts as an empty
 * list so the mapper can add to it right after creation.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Gui.Services;
using Motor.Model;

namespace Gui.Views.Popup.ArtifactRequestPopup.Domain
{
	public sealed class AvailableArtifactItemInfo : IValueObject
	{
		public AvailableArtifactItemInfo()
		{
			EvolvedElements = new List<EvolvedItemInfo>();
		}

		public String Name { get; set; }
		public Boolean IsDebug { get; set; }

		public Artifact Artifact { get; set; }
		
		public List<EvolvedItemInfo> EvolvedElements { get; set; }
	}
}
