/*
 * Holds general gameplay numbers: match bonuses, a colour multiplier, energy recharge and
 * friend-request values, and healing stone chance. It also holds the first campaign id, champion
 * change price and slot timing, plus per-stone-count coefficients and card drop chances.
 */
using System;
using System.Collections.Generic;

namespace Motor.Model.Settings
{
    public class GameSettings
    {
        public int EnergyMatchBonus { get; set; }
        public int HealingMatchBonus { get; set; }
        public int ColorRelationMultiplier { get; set; }
        public int EnergyRechargeTime { get; set; }
        public int HealingStoneChance { get; set; }
        public int RequestsForEnergyPerDay { get; set; }
        public int EnergyAmountForFriendRequest { get; set; }
        public int CoinsRewardForFriendInviting { get; set; }
        public int FacebookFriendsForReward { get; set; }
        public int FirstCampaignId { get; set; }
        public int ChampionChangePrice { get; set; }
        public TimeSpan ChampionSlotFreeTime { get; set; }
        public TimeSpan ChampionSpecialMissionDayOffset { get; set; }
        /// <summary>
        /// Has one row per stones count; finding the row for a match is left to callers.
        /// </summary>
        public List<StonesMatchCoefficient> StonesMatchCoefficients { get; set; }

        public List<CardDropChance> CardDropChances { get; set; }
    }
}
