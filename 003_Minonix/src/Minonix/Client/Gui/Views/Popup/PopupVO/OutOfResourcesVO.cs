/*
 * Input for the out-of-resources popup and its mediator. OutOfResourcesType chooses the layout and
 * purchase path, and OnBuyCompleteActionType chooses the follow-up after a purchase. The mediator
 * removes one ArtifactsForEvolve entry per successful purchase, so the dictionary does not stay
 * intact.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Motor.Model;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class OutOfResourcesVO : IValueObject
    {
        public OutOfResourcesType OutOfResourcesType;
        public OnBuyCompleteActionType OnBuyCompleteActionType;
        public long Amount;
        public int DustCostInGems;
        public string CardIdForUpgrade;
        public string SpellIdForUpgrade;
        public Action CallbackAction;
        public Action OnCompleteBuyAction;
        public GameArtifact Artifact;
        public int MissionId;
        public Dictionary<Artifact, int> ArtifactsForEvolve; 

        public string Name
        {
            get; set;
        }

        public bool IsDebug
        {
            get; set;
        }
    }
}
