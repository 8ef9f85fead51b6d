/*
 * Value object passed to the guardian details popup. It carries the unit to display, flags that
 * change the popup's layout and behaviour, and an optional callback to run on close.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.FindIt.Domain;

namespace Minonix.Client.Gui.Views.New.GuardianDetails.Domain
{
    public class GuardianDetailsData : IValueObject
    {
        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public bool CanShowCardPiecesCounter { get; set; }
        public IUnitModel UnitModel { get; set; }
        public GameUnit GameUnit { get; set; }
        /// <summary>
        /// BaseGuardianCardDetailsPopup.Close invokes this after closing, and skips it when it is
        /// null.
        /// </summary>
        public Action OnCloseAction { get; set; }
        /// <summary>
        /// When false and the popup has a middle part, the popup's bottom part is shifted by 2 on Y
        /// during Appear.
        /// </summary>
        public bool IsCanUpgradeEvolve { get; set; }
        public bool InObelisk { get; set; }
        public int Dust { get; set; }
        /// <summary>
        /// When false, opening the details popup removes the unit from the new-card cache.
        /// </summary>
        public bool SaveFlagNew { get; set; }
        public List<IUnitContinuousEffectInstance> UnitEffects { get; set; }
        public List<IFindElementIn> FindElementIns { get; set; }
    }
}
