/*
 * Data for a champion card details view: the champion and its unit model, plus battle context such
 * as round, cards left, total deck size and active continuous effects. It also carries the
 * ShowDeckBtn and SaveFlagNew flags.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.Effects.EffectInstances;
using Minonix.Client.Battle.Unit;
using Minonix.Client.Common.Models;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.FindIt.Domain;

namespace Minonix.Client.Gui.Views.Popup.PopupVO
{
    public class ChampionCardDetailsVO : IValueObject
    {
        public string Name { get; set; }
        public bool IsDebug { get; set; }
        public bool IsBattleNow { get; set; }
        public bool SaveFlagNew { get; set; }
        public bool ShowDeckBtn { get; set; }
        public IUnitModel UnitModel { get; set; }
        public GameChampion CardChampion { get; set; }
        /// <summary>
        /// A callback with no arguments, typed as a UnityAction. It may be left null.
        /// </summary>
        public UnityEngine.Events.UnityAction OnHideAction { get; set; }
        public int CardLeft { get; set; }
        public int Round { get; set; }
        public List<IFindElementIn> FindChampionIns { get; set; }
        public int TotalDeckSize { get; set; }
        public List<IUnitContinuousEffectInstance> UnitEffects { get; set; }
    }
}
