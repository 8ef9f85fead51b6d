/*
 * Groups one side's champion with its spell and unit lists, all plain settable references.
 */
using Minonix.Client.Common.Models;
using System.Collections.Generic;
using Motor.Shared;

namespace Minonix.Client.Battle.Models
{
    public class Player
    {
        #region Properties

        public GameChampion Champion { get; set; }

        public List<GameSpell> Spells { get; set; }

        public List<GameUnit> Units { get; set; }

        #endregion
    }
}
