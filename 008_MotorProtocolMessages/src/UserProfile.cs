/*
 * Protobuf-net data contracts for a player's state and the results sent alongside it. UserProfile
 * gathers the player's counters, nested info objects and collections of champions, units, spells,
 * fragments, missions and offers. Reward and level-up contracts reuse the same unit, spell and
 * champion types, wrapping each in an added-result with dust and an optional fragment count.
 * Units, spells and PvP profiles use abstract bases with ProtoInclude subtype tags, so a field
 * declared as the base type reads back as the concrete subclass that was written. Each ProtoMember
 * number is that member's wire field number.
 */
using System;
using System.Collections.Generic;
using Motor.Shared;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
    /// <summary>
    /// Top-level player snapshot. No property has an initializer, so every nested object, list and
    /// dictionary stays null unless it is set.
    /// </summary>
    [ProtoContract]
    public class UserProfile
    {
        /// <summary>
        /// Field numbers run 1 to 37 in declaration order. Renumbering or reusing one would make
        /// already serialized profiles land in the wrong property.
        /// </summary>
        [ProtoMember(1)]
        public string Name { get; set; }
        [ProtoMember(2)]
        public int Xp { get; set; }
        /// <summary>
        /// A nested LevelInfo, held separately from the flat Xp counter in field 2.
        /// </summary>
        [ProtoMember(3)]
        public LevelInfo Level { get; set; }
        [ProtoMember(4)]
        public int Coins { get; set; }
        [ProtoMember(5)]
        public int Gems { get; set; }
        [ProtoMember(6)]
        public int Dust { get; set; }
        /// <summary>
        /// Energy and MaxEnergy are independent ints with no range check in this contract.
        /// </summary>
        [ProtoMember(7)]
        public int Energy { get; set; }
        [ProtoMember(8)]
        public int MaxEnergy { get; set; }
        [ProtoMember(9)]
        public PvpInfo Pvp { get; set; }
        [ProtoMember(10)]
        public BossInfo Boss { get; set; }
        [ProtoMember(11)]
        public UserClan Clan { get; set; }
        [ProtoMember(12)]
        public int UnitsDeckSize { get; set; }
        [ProtoMember(13)]
        public int SpellsDeckSize { get; set; }
        [ProtoMember(14)]
        public UserStatsInfo Stats { get; set; }

        /// <summary>
        /// UserUnit and UserSpell entries in these lists serialize through their abstract bases'
        /// ProtoInclude tags, so each item carries its subtype marker.
        /// </summary>
        [ProtoMember(15)]
        public List<UserChampion> Champions { get; set; }
        [ProtoMember(16)]
        public List<UserChampionSlot> ChampionSlots { get; set; }
        [ProtoMember(17)]
        public List<UserUnit> Units { get; set; }
        [ProtoMember(18)]
        public List<UserSpell> Spells { get; set; }
        /// <summary>
        /// protobuf-net writes each dictionary as repeated key and value entries, so an id appears
        /// at most once per map.
        /// </summary>
        [ProtoMember(19)]
        public Dictionary<int, int> Artifacts { get; set; } // Key = Id, Value = Amount
        [ProtoMember(20)]
        public Dictionary<int, int> ChampionFragments { get; set; } // Key = Id, Value = Fragments count
        [ProtoMember(21)]
        public Dictionary<int, int> UnitFragments { get; set; } // Key = Id, Value = Fragments count
        [ProtoMember(22)]
        public Dictionary<int, int> SpellFragments { get; set; } // Key = Id, Value = Fragments count
        [ProtoMember(23)]
        public Dictionary<int, int> ArtifactFragments { get; set; } // Key = Id, Value = Fragments count

        /// <summary>
        /// CurrentMissions holds bare int ids, whereas CompletedMissions pairs each id with the
        /// stars earned.
        /// </summary>
        [ProtoMember(24)]
        public List<int> CurrentMissions { get; set; }
        [ProtoMember(25)]
        public List<CompletedMission> CompletedMissions { get; set; }
        [ProtoMember(26)]
        public List<SpecialQuest> SpecialQuests { get; set; }

        [ProtoMember(27)]
        public List<ActiveOffer> ActiveOffers { get; set; }

        /// <summary>
        /// Stored as an opaque string, alongside the separate TutorialCompleted flag.
        /// </summary>
        [ProtoMember(28)]
        public String TutorialProgress { get; set; }
        [ProtoMember(29)]
        public bool TutorialCompleted { get; set; }

        [ProtoMember(30)]
        public UserChest Chest { get; set; }

        /// <summary>
        /// A double with no unit stated in this contract; writer and reader must agree on one.
        /// </summary>
        [ProtoMember(31)]
        public double OneEnergyRechargeElapsedTime { get; set; }

        [ProtoMember(32)]
        public DeckSlotsOpenInfo DeckSlotsOpenInfo { get; set; }

        [ProtoMember(33)]
        public bool FbConnectRewardCollected { get; set; }
        [ProtoMember(34)]
        public bool FbFriendsRewardCollected { get; set; }
        [ProtoMember(35)]
        public bool FeedbackReceived { get; set; }
        /// <summary>
        /// protobuf-net encodes TimeSpan and DateTime members in its own built-in representation
        /// rather than as a plain number field.
        /// </summary>
        [ProtoMember(36)]
        public TimeSpan TimeSpentInGame { get; set; }
        [ProtoMember(37)]
        public int BoughtChampionSlots { get; set; }
    }

    /// <summary>
    /// Shared by UserProfile.Level and LevelupRewardInfo.Level, so a change here alters both
    /// messages.
    /// </summary>
    [ProtoContract]
    public class LevelInfo
    {
        [ProtoMember(1)]
        public int CurrentLevel { get; set; }
        [ProtoMember(2)]
        public int CurrentLevelXp { get; set; }
        [ProtoMember(3)]
        public int NextLevelXp { get; set; }
    }

    /// <summary>
    /// Nested in UserProfile.Pvp. CanGetChest is sent as its own flag rather than computed from
    /// WinsForChest.
    /// </summary>
    [ProtoContract]
    public class PvpInfo
    {
        [ProtoMember(1)]
        public int Score { get; set; }
        [ProtoMember(2)]
        public int TopScore { get; set; }
        [ProtoMember(3)]
        public int WinsForChest { get; set; }
        [ProtoMember(4)]
        public bool CanGetChest { get; set; }
    }

    /// <summary>
    /// Used champions are int ids, while used units and spells are ObjectId values, matching the
    /// int champion ids and the ObjectId unit and spell Id types elsewhere in this file.
    /// </summary>
    [ProtoContract]
    public class BossInfo
    {
        [ProtoMember(1)]
        public ObjectId BossId { get; set; }
        [ProtoMember(2)]
        public int MaxDamage { get; set; }
        [ProtoMember(3)]
        public int TotalDamage { get; set; }
        [ProtoMember(4)]
        public DateTime AttackTimestamp { get; set; }
        [ProtoMember(5)]
        public List<int> UsedChampions { get; set; }
        [ProtoMember(6)]
        public List<ObjectId> UsedUnits { get; set; }
        [ProtoMember(7)]
        public List<ObjectId> UsedSpells { get; set; }
    }

    /// <summary>
    /// Wraps the clan ObjectId in its own message, so UserProfile.Clan can be null as a whole.
    /// </summary>
    [ProtoContract]
    public class UserClan
    {
        [ProtoMember(1)]
        public ObjectId ClanId { get; set; }
    }

    /// <summary>
    /// SpawnTime and DeathTime are non-nullable, so an unset one reads as DateTime's default value.
    /// </summary>
    [ProtoContract]
    public class ActiveBossInfo
    {
        [ProtoMember(1)]
        public ObjectId Id { get; set; }
        [ProtoMember(2)]
        public DateTime SpawnTime { get; set; }
        [ProtoMember(3)]
        public DateTime DeathTime { get; set; }
    }

    /// <summary>
    /// StartDate and EndDate are nullable, so either can be left unset, unlike the non-nullable
    /// DateTime fields elsewhere in this file.
    /// </summary>
    [ProtoContract]
    public class Obelisk
    {
        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public string Description { get; set; }
        [ProtoMember(4)]
        public int Price { get; set; }
        [ProtoMember(5)]
        public Shared.Enums.Currency Currency { get; set; }
        [ProtoMember(6)]
        public ObjectId PromoId { get; set; }
        [ProtoMember(7)]
        public bool IsPromo { get; set; }
        [ProtoMember(8)]
        public bool IsTutorialObelisk { get; set; }
        [ProtoMember(9)]
        public DateTime? StartDate { get; set; }
        [ProtoMember(10)]
        public DateTime? EndDate { get; set; }
        [ProtoMember(11)]
        public List<UserUnit> Units { get; set; }
        [ProtoMember(12)]
        public List<UserSpell> Spells { get; set; }
        [ProtoMember(13)]
        public bool IsSpecial { get; set; }
    }

    /// <summary>
    /// Every scalar is a nullable int, so a reward can leave a currency null, and therefore
    /// unwritten, instead of sending zero. The lists wrap each granted item in an added-result.
    /// </summary>
    [ProtoContract]
    public class UserReward
    {
        [ProtoMember(1)]
        public int? Xp { get; set; }
        [ProtoMember(2)]
        public int? Coins { get; set; }
        [ProtoMember(3)]
        public int? Gems { get; set; }
        [ProtoMember(4)]
        public int? Dust { get; set; }
        [ProtoMember(5)]
        public int? Energy { get; set; }

        [ProtoMember(6)]
        public List<ChampionAddedResult> Champions { get; set; }
        [ProtoMember(7)]
        public List<UnitAddedResult> Units { get; set; }
        [ProtoMember(8)]
        public List<SpellAddedResult> Spells { get; set; }
        [ProtoMember(9)]
        public List<ArtifactAddedResult> Artifacts { get; set; }
    }

    /// <summary>
    /// Pairs the granted champion with an int Dust and a nullable Fragments count. UnitAddedResult
    /// and SpellAddedResult follow the same three-field layout with their own item type.
    /// </summary>
    [ProtoContract]
    public class ChampionAddedResult
    {
        [ProtoMember(1)]
        public UserChampion Champion { get; set; }
        [ProtoMember(2)]
        public int Dust { get; set; }
        [ProtoMember(3)]
        public int? Fragments { get; set; }
    }

    [ProtoContract]
    public class UnitAddedResult
    {
        [ProtoMember(1)]
        public UserUnit Unit { get; set; }
        [ProtoMember(2)]
        public int Dust { get; set; }
        [ProtoMember(3)]
        public int? Fragments { get; set; }
    }

    [ProtoContract]
    public class SpellAddedResult
    {
        [ProtoMember(1)]
        public UserSpell Spell { get; set; }
        [ProtoMember(2)]
        public int Dust { get; set; }
        [ProtoMember(3)]
        public int? Fragments { get; set; }
    }

    /// <summary>
    /// Artifacts have no item contract of their own, so the result carries the artifact's int Id
    /// and Amount directly, like the Artifacts map in UserProfile.
    /// </summary>
    [ProtoContract]
    public class ArtifactAddedResult
    {
        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public int Amount { get; set; }
        [ProtoMember(3)]
        public int? Fragments { get; set; }
    }

    /// <summary>
    /// Keyed by an int BaseId rather than an ObjectId, unlike units and spells.
    /// </summary>
    [ProtoContract]
    public class UserChampion
    {
        [ProtoMember(1)]
        public int BaseId { get; set; }
        [ProtoMember(2)]
        public DateTime SpecialMissionTimeStamp { get; set; }
        [ProtoMember(3)]
        public bool IsNew { get; set; }
    }

    /// <summary>
    /// ChampionId is nullable, so a slot can be sent with no champion. ChampionDeck lists
    /// ObjectIds, the same type as the Id of BaseGameUnit and BaseGameSpell.
    /// </summary>
    [ProtoContract]
    public class UserChampionSlot
    {
        [ProtoContract]
        public class ChampionDeck
        {
            [ProtoMember(1)]
            public List<ObjectId> Units { get; set; }
            [ProtoMember(2)]
            public List<ObjectId> Spells { get; set; }
        }

        [ProtoMember(1)]
        public int? ChampionId { get; set; }
        [ProtoMember(2)]
        public ChampionDeck Deck { get; set; }
        [ProtoMember(3)]
        public bool IsCurrent { get; set; }

        [ProtoMember(4)]
        public DateTime FreeSwapTimeStamp { get; set; }
    }

    /// <summary>
    /// Abstract root of the unit hierarchy. ProtoInclude tags 23036 and 13993 are the wire field
    /// numbers that mark a UserUnit or an EnemyUnit. They must stay unique, must not reuse member
    /// numbers 1 to 7, and cannot change without breaking stored data.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(23036, typeof(UserUnit))]
    [ProtoInclude(13993, typeof(EnemyUnit))]
    public abstract class BaseGameUnit
    {
        [ProtoMember(1)]
        public ObjectId Id { get; set; }
        [ProtoMember(2)]
        public int BaseId { get; set; }
        [ProtoMember(3)]
        public int Evolve { get; set; }
        [ProtoMember(4)]
        public int Level { get; set; }
        [ProtoMember(5)]
        public int Atk { get; set; }
        [ProtoMember(6)]
        public int Hp { get; set; }
        [ProtoMember(7)]
        public int Rvv { get; set; }
    }

    /// <summary>
    /// Adds no fields; its ProtoInclude tag alone tells a reader to build a UserUnit.
    /// </summary>
    [ProtoContract]
    public class UserUnit : BaseGameUnit
    {
    }

    [ProtoContract]
    public class EnemyUnit : BaseGameUnit
    {
        /// <summary>
        /// Numbered 1 without clashing with the base Id, because protobuf-net writes each
        /// subclass's members in their own nested message.
        /// </summary>
        [ProtoMember(1)]
        public Shared.Enums.UnitPosition Position { get; set; }
    }

    /// <summary>
    /// Same scheme as BaseGameUnit, with tags 6331 and 10294, but it carries only Id, BaseId and
    /// Evolve, with no level or combat stats.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(6331, typeof(UserSpell))]
    [ProtoInclude(10294, typeof(EnemySpell))]
    public abstract class BaseGameSpell
    {
        [ProtoMember(1)]
        public ObjectId Id { get; set; }
        [ProtoMember(2)]
        public int BaseId { get; set; }
        [ProtoMember(3)]
        public int Evolve { get; set; }
    }

    [ProtoContract]
    public class UserSpell : BaseGameSpell
    {
    }

    [ProtoContract]
    public class EnemySpell : BaseGameSpell
    {
        /// <summary>
        /// Field 1 again lives in the subclass's own nested message, so it does not collide with
        /// the base Id.
        /// </summary>
        [ProtoMember(1)]
        public Shared.Enums.SpellPosition Position { get; set; }
    }

    /// <summary>
    /// TimeToOpen is a TimeSpan duration rather than a DateTime, and Identifier is a string kept
    /// alongside the int Id.
    /// </summary>
    [ProtoContract]
    public class UserChest
    {
        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public TimeSpan TimeToOpen { get; set; }

        [ProtoMember(3)]
        public string Identifier { get; set; }
    }

    [ProtoContract]
    public class UserDailyReward
    {
        [ProtoMember(1)]
        public int CurrentDay { get; set; }
    }

    /// <summary>
    /// Stars uses the same Shared.Enums.MissionStar type as the Stars field of the loot contracts
    /// below.
    /// </summary>
    [ProtoContract]
    public class CompletedMission
    {
        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public Shared.Enums.MissionStar Stars { get; set; }
    }

    [ProtoContract]
    public class SpecialQuest
    {
        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public int MissionId { get; set; }

        [ProtoMember(3)]
        public DateTime Timestamp { get; set; }

        [ProtoMember(4)]
        public DateTime FirstEndDate { get; set; }
    }

    /// <summary>
    /// RandomizedUnit and RandomizedSpell are UnitGameItem and SpellGameItem values, which are
    /// different types from UserUnit and UserSpell.
    /// </summary>
    [ProtoContract]
    public class ActiveOffer
    {
        [ProtoMember(1)]
        public DateTime Timestamp { get; set; }

        [ProtoMember(2)]
        public int PackageId { get; set; }

        [ProtoMember(3)]
        public int SegmentId { get; set; }

        [ProtoMember(4)]
        public UnitGameItem RandomizedUnit { get; set; }

        [ProtoMember(5)]
        public SpellGameItem RandomizedSpell { get; set; }
    }

    /// <summary>
    /// Each loot contract carries an int DropChance and a MissionStar value. No unit or scale for
    /// DropChance is fixed in these contracts.
    /// </summary>
    [ProtoContract]
    public class MissionLootChampion
    {
        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public int DropChance { get; set; }
        [ProtoMember(3)]
        public Shared.Enums.MissionStar Stars { get; set; }
    }

    /// <summary>
    /// Identifies the unit by an int Id with Evolve and Level, not by an ObjectId as BaseGameUnit
    /// does.
    /// </summary>
    [ProtoContract]
    public class MissionLootUnit
    {
        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public int Evolve { get; set; }
        [ProtoMember(3)]
        public int Level { get; set; }
        [ProtoMember(4)]
        public int DropChance { get; set; }
        [ProtoMember(5)]
        public Shared.Enums.MissionStar Stars { get; set; }
    }

    [ProtoContract]
    public class MissionLootSpell
    {
        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public int Evolve { get; set; }
        [ProtoMember(3)]
        public int DropChance { get; set; }
        [ProtoMember(4)]
        public Shared.Enums.MissionStar Stars { get; set; }
    }

    [ProtoContract]
    public class MissionLootArtifact
    {
        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public int Amount { get; set; }
        [ProtoMember(3)]
        public int DropChance { get; set; }
        [ProtoMember(4)]
        public Shared.Enums.MissionStar Stars { get; set; }
    }

    /// <summary>
    /// Five int stats, reused as UserProfile.Stats, LevelupRewardInfo.AdditionalStats and
    /// PvpProfile.Stats.
    /// </summary>
    [ProtoContract]
    public class UserStatsInfo
    {
        [ProtoMember(1)]
        public int HP { get; set; }
        [ProtoMember(2)]
        public int Fire { get; set; }
        [ProtoMember(3)]
        public int Earth { get; set; }
        [ProtoMember(4)]
        public int Water { get; set; }
        [ProtoMember(5)]
        public int Wind { get; set; }
    }

    /// <summary>
    /// Unlike UserReward, its currency fields are plain ints, so an unset value and zero both read
    /// as 0. It reuses LevelInfo, UnitAddedResult, SpellAddedResult and UserChampionSlot.
    /// </summary>
    [ProtoContract]
    public class LevelupRewardInfo
    {
        [ProtoMember(1)]
        public int Xp { get; set; }

        [ProtoMember(2)]
        public LevelInfo Level { get; set; }

        [ProtoMember(3)]
        public int Coins { get; set; }
        [ProtoMember(4)]
        public int Gems { get; set; }
        [ProtoMember(5)]
        public int EnergySlots { get; set; }
        [ProtoMember(6)]
        public int DeckCost { get; set; }
        [ProtoMember(7)]
        public int UnitsDeckSize { get; set; }
        [ProtoMember(8)]
        public int SpellsDeckSize { get; set; }
        [ProtoMember(9)]
        public UserStatsInfo AdditionalStats { get; set; }

        [ProtoMember(10)]
        public List<UnitAddedResult> Units { get; set; }
        [ProtoMember(11)]
        public List<SpellAddedResult> Spells { get; set; }

        [ProtoMember(12)]
        public List<UserChampionSlot> ChampionSlots { get; set; }

        [ProtoMember(13)]
        public DeckSlotsOpenInfo DeckSlotsOpenInfo { get; set; }
    }

    /// <summary>
    /// Abstract opponent profile. Tags 18754 and 6261 select PvpRealProfile or PvpBotProfile when
    /// reading. Neither subclass adds fields, so only the concrete type tells the two apart.
    /// </summary>
    [ProtoContract]
    [ProtoInclude(18754, typeof(PvpRealProfile))]
    [ProtoInclude(6261, typeof(PvpBotProfile))]
    public abstract class PvpProfile
    {
        [ProtoMember(1)]
        public ObjectId CharacterId { get; set; }
        [ProtoMember(2)]
        public string Name { get; set; }
        [ProtoMember(3)]
        public int Level { get; set; }
        [ProtoMember(4)]
        public int Score { get; set; }
        [ProtoMember(5)]
        public int ChampionId { get; set; }
        [ProtoMember(6)]
        public UserStatsInfo Stats { get; set; }
        [ProtoMember(7)]
        public List<UserUnit> Units { get; set; }
        [ProtoMember(8)]
        public List<UserSpell> Spells { get; set; }
    }

    [ProtoContract]
    public class PvpRealProfile : PvpProfile
    {
    }

    [ProtoContract]
    public class PvpBotProfile : PvpProfile
    {
    }

    /// <summary>
    /// Both fields are non-nullable ObjectId values, so an unset one reads as ObjectId's default.
    /// </summary>
    [ProtoContract]
    public class EnergyRequest
    {
        [ProtoMember(1)]
        public ObjectId Id { get; set; }
        [ProtoMember(2)]
        public ObjectId CharacterId { get; set; } // The owner of the request
    }
}
