using Minonix.Client.Core;
using Motor.Protocol.Messages;

namespace Minonix.Client.Common.Models
{
    public class UserChampion
    {
        public UserChampionSlot UserChampionSlot { get; set; }
        public int BaseId { get; private set; }
        public System.DateTime SpecialMissionTimeStamp { get; set; }
        public bool IsNew { get; private set; }
        public UserChampionSlot.ChampionDeck Deck { get { return UserChampionSlot.Deck; } }

        /// <summary>
        /// Copies fields from the protocol message and keeps the slot, which Deck reads.
        /// </summary>
        public UserChampion(Motor.Protocol.Messages.UserChampion userChampion, UserChampionSlot userChampionSlot)
        {
            BaseId = userChampion.BaseId;
            SpecialMissionTimeStamp = userChampion.SpecialMissionTimeStamp;
            IsNew = userChampion.IsNew;
            UserChampionSlot = userChampionSlot;
        }

        /// <summary>
        /// Leaves UserChampionSlot null, so Deck throws for objects built this way.
        /// </summary>
        public UserChampion(int baseId)
        {
            BaseId = baseId;
        }

        /// <summary>
        /// The slot's champion may be swapped for free once ChampionSlotFreeTime has passed since
        /// the slot's last free swap; a champion in no slot (dragged in from the pool) swaps in free.
        /// </summary>
        public bool IsFreeSwap()
        {
            return UserChampionSlot == null || App.Instance.CurrentTime - UserChampionSlot.FreeSwapTimeStamp >= App.Instance.Settings.GameSettings.ChampionSlotFreeTime;
        }
    }
}
