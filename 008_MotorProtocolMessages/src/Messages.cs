/*
 * Defines the wire messages of a game protocol as protobuf-net contracts, each a subclass of
 * Message that reports a fixed Id and Name and carries its payload in numbered ProtoMember
 * properties. Most messages form a request, Success and Fail set covering tutorial progress,
 * obelisk draws, mission reward info, purchases and PvP search and battle, while a few stand
 * alone, such as CollectChestRewardFail, UserUpdateResponse and the PvP notices. Each Fail type
 * nests its own reason enum and keeps one shared static instance per reason next to a Default
 * instance, so a caller can send a prebuilt object instead of constructing one. None of the types
 * holds logic; what a value means is decided by whichever code reads or writes them.
 */
using System;
namespace Motor.Protocol.Messages {
    using Motor.Shared;
    using ProtoBuf;
    /// <summary>
    /// protobuf-net serializes only members marked ProtoMember, and the number in each is the field
    /// tag written on the wire, so changing or reusing a tag breaks exchange with peers built on
    /// the old layout, while renaming a property does not.
    /// </summary>
    [ProtoContract()] 
    public class CollectChestRewardFail: Message {
        /// <summary>
        /// Id and Name belong to the type, not the instance, so Default, the named reason instances
        /// and any received copy report the same pair; neither is a ProtoMember, so neither is part
        /// of the serialized body.
        /// </summary>
        public override int Id { get { return 912902611; } }
        public override string Name { get { return "CollectChestRewardFail"; } }
        /// <summary>
        /// The enum is written as its underlying integer; if the field is absent on read, Reason
        /// keeps its default of 0, which is ThereIsNoChest.
        /// </summary>
        [ProtoMember(1)]public CollectChestRewardFail.FailedReason Reason { get; set; }
        /// <summary>
        /// Members take implicit values in order, ThereIsNoChest = 0 and ChestIsNotOpened = 1, so
        /// inserting a member before an existing one shifts its number and changes what a peer on
        /// the old layout decodes; appending keeps existing numbers.
        /// </summary>
        public enum FailedReason {ThereIsNoChest, ChestIsNotOpened}
        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor when reading, then
        /// assigns each field it finds, so anything left unassigned keeps its type default.
        /// </summary>
        public CollectChestRewardFail() {
        }
        /// <summary>
        /// Default has every member at its type default; with Reason at 0 its content matches
        /// ThereIsNoChest even though it is a different object, so compare Reason values, not
        /// references.
        /// </summary>
        public static readonly CollectChestRewardFail Default = new CollectChestRewardFail();
        /// <summary>
        /// These instances are shared by every caller and their setters are public, so setting
        /// Reason on one changes it for all code that sends it.
        /// </summary>
        public static readonly CollectChestRewardFail ThereIsNoChest = new CollectChestRewardFail { Reason = FailedReason.ThereIsNoChest };
        public static readonly CollectChestRewardFail ChestIsNotOpened = new CollectChestRewardFail { Reason = FailedReason.ChestIsNotOpened };
    }
    [ProtoContract()] 
    public class UpdateTutorialProgress: Message {
        public override int Id { get { return 872088653; } }
        public override string Name { get { return "UpdateTutorialProgress"; } }
        /// <summary>
        /// Progress is an opaque string here; Default carries null, which protobuf-net leaves out
        /// of the output rather than writing an empty string.
        /// </summary>
        [ProtoMember(1)]public string Progress { get; set; }
        public UpdateTutorialProgress() {
        }
        public static readonly UpdateTutorialProgress Default = new UpdateTutorialProgress();
    }
    [ProtoContract()] 
    public class UpdateTutorialProgressSuccess: Message {
        /// <summary>
        /// With no ProtoMember the serialized body is empty, and the message type alone carries the
        /// answer.
        /// </summary>
        public override int Id { get { return 781910425; } }
        public override string Name { get { return "UpdateTutorialProgressSuccess"; } }
        public UpdateTutorialProgressSuccess() {
        }
        public static readonly UpdateTutorialProgressSuccess Default = new UpdateTutorialProgressSuccess();
    }
    [ProtoContract()] 
    public class UpdateTutorialProgressFail: Message {
        public override int Id { get { return 1635441024; } }
        public override string Name { get { return "UpdateTutorialProgressFail"; } }
        [ProtoMember(1)]public UpdateTutorialProgressFail.FailedReason Reason { get; set; }
        /// <summary>
        /// With a single member, AlreadyCompleted is 0, so Default, the AlreadyCompleted instance
        /// and a message read with the field absent all carry the same Reason.
        /// </summary>
        public enum FailedReason {AlreadyCompleted}
        public UpdateTutorialProgressFail() {
        }
        public static readonly UpdateTutorialProgressFail Default = new UpdateTutorialProgressFail();
        public static readonly UpdateTutorialProgressFail AlreadyCompleted = new UpdateTutorialProgressFail { Reason = FailedReason.AlreadyCompleted };
    }
    [ProtoContract()] 
    public class CompleteTutorial: Message {
        /// <summary>
        /// The request has no fields; sending Default is enough, since every instance serializes to
        /// the same empty body.
        /// </summary>
        public override int Id { get { return 1671446124; } }
        public override string Name { get { return "CompleteTutorial"; } }
        public CompleteTutorial() {
        }
        public static readonly CompleteTutorial Default = new CompleteTutorial();
    }
    [ProtoContract()] 
    public class CompleteTutorialSuccess: Message {
        public override int Id { get { return 312609670; } }
        public override string Name { get { return "CompleteTutorialSuccess"; } }
        public CompleteTutorialSuccess() {
        }
        public static readonly CompleteTutorialSuccess Default = new CompleteTutorialSuccess();
    }
    [ProtoContract()] 
    public class CompleteTutorialFail: Message {
        public override int Id { get { return 288830377; } }
        public override string Name { get { return "CompleteTutorialFail"; } }
        [ProtoMember(1)]public CompleteTutorialFail.FailedReason Reason { get; set; }
        /// <summary>
        /// This enum mirrors UpdateTutorialProgressFail's but is a separate nested type, so values
        /// of the two are not interchangeable without a cast.
        /// </summary>
        public enum FailedReason {AlreadyCompleted}
        public CompleteTutorialFail() {
        }
        public static readonly CompleteTutorialFail Default = new CompleteTutorialFail();
        public static readonly CompleteTutorialFail AlreadyCompleted = new CompleteTutorialFail { Reason = FailedReason.AlreadyCompleted };
    }
    [ProtoContract()] 
    public class DrawObelisk: Message {
        public override int Id { get { return 493278303; } }
        public override string Name { get { return "DrawObelisk"; } }
        /// <summary>
        /// ObeliskId and PromoObeliskId are separate tags and both are always present on the type;
        /// DrawObeliskFail keeps distinct reasons for each id, ObeliskNotFound for one and
        /// PromoObeliskNotFound or PromoObeliskNotActive for the other.
        /// </summary>
        [ProtoMember(1)]public int ObeliskId { get; set; }
        [ProtoMember(2)]public ObjectId PromoObeliskId { get; set; }
        public DrawObelisk() {
        }
        public static readonly DrawObelisk Default = new DrawObelisk();
    }
    [ProtoContract()] 
    public class DrawObeliskSuccess: Message {
        public override int Id { get { return 1074796200; } }
        public override string Name { get { return "DrawObeliskSuccess"; } }
        /// <summary>
        /// Unit and Spell are both optional references; nothing in the type requires one, both or
        /// neither to be set, so a reader should check each for null.
        /// </summary>
        [ProtoMember(1)]public UnitAddedResult Unit { get; set; }
        [ProtoMember(2)]public SpellAddedResult Spell { get; set; }
        public DrawObeliskSuccess() {
        }
        public static readonly DrawObeliskSuccess Default = new DrawObeliskSuccess();
    }
    [ProtoContract()] 
    public class DrawObeliskFail: Message {
        public override int Id { get { return 808606339; } }
        public override string Name { get { return "DrawObeliskFail"; } }
        [ProtoMember(1)]public DrawObeliskFail.FailedReason Reason { get; set; }
        /// <summary>
        /// The seven reasons are numbered 0 to 6 in this order, so NotEnoughGems travels as 5;
        /// Default matches ObeliskNotFound, and new reasons go at the end to keep these numbers.
        /// </summary>
        public enum FailedReason {ObeliskNotFound, PromoObeliskNotFound, PromoObeliskNotActive, WrongUserLevel, NotEnoughCoins, NotEnoughGems, AllItemsGot}
        public DrawObeliskFail() {
        }
        public static readonly DrawObeliskFail Default = new DrawObeliskFail();
        public static readonly DrawObeliskFail ObeliskNotFound = new DrawObeliskFail { Reason = FailedReason.ObeliskNotFound };
        public static readonly DrawObeliskFail PromoObeliskNotFound = new DrawObeliskFail { Reason = FailedReason.PromoObeliskNotFound };
        public static readonly DrawObeliskFail PromoObeliskNotActive = new DrawObeliskFail { Reason = FailedReason.PromoObeliskNotActive };
        public static readonly DrawObeliskFail WrongUserLevel = new DrawObeliskFail { Reason = FailedReason.WrongUserLevel };
        public static readonly DrawObeliskFail NotEnoughCoins = new DrawObeliskFail { Reason = FailedReason.NotEnoughCoins };
        public static readonly DrawObeliskFail NotEnoughGems = new DrawObeliskFail { Reason = FailedReason.NotEnoughGems };
        public static readonly DrawObeliskFail AllItemsGot = new DrawObeliskFail { Reason = FailedReason.AllItemsGot };
    }
    [ProtoContract()] 
    public class GetMissionRewardInfo: Message {
        public override int Id { get { return 1913203631; } }
        public override string Name { get { return "GetMissionRewardInfo"; } }
        /// <summary>
        /// MissionId is an int with no range check here; GetMissionRewardInfoFail separates an id
        /// that matches no mission from one that exists but is not available.
        /// </summary>
        [ProtoMember(1)]public int MissionId { get; set; }
        public GetMissionRewardInfo() {
        }
        public static readonly GetMissionRewardInfo Default = new GetMissionRewardInfo();
    }
    [ProtoContract()] 
    public class GetMissionRewardInfoSuccess: Message {
        public override int Id { get { return 1458731655; } }
        public override string Name { get { return "GetMissionRewardInfoSuccess"; } }
        /// <summary>
        /// Gems, MaxCoins and MaxDust are plain ints written under tags 1 to 3; a value of 0 cannot
        /// be told apart from a field that was never set.
        /// </summary>
        [ProtoMember(1)]public int Gems { get; set; }
        [ProtoMember(2)]public int MaxCoins { get; set; }
        [ProtoMember(3)]public int MaxDust { get; set; }
        /// <summary>
        /// The constructor creates none of these lists, so on Default and on a received message
        /// with no entries under a tag the list is null rather than empty, and a reader must check
        /// before iterating.
        /// </summary>
        [ProtoMember(4)]public System.Collections.Generic.List<MissionLootChampion> Champions { get; set; }
        [ProtoMember(5)]public System.Collections.Generic.List<MissionLootUnit> Units { get; set; }
        [ProtoMember(6)]public System.Collections.Generic.List<MissionLootSpell> Spells { get; set; }
        [ProtoMember(7)]public System.Collections.Generic.List<MissionLootArtifact> Artifacts { get; set; }
        public GetMissionRewardInfoSuccess() {
        }
        public static readonly GetMissionRewardInfoSuccess Default = new GetMissionRewardInfoSuccess();
    }
    [ProtoContract()] 
    public class GetMissionRewardInfoFail: Message {
        public override int Id { get { return 293572238; } }
        public override string Name { get { return "GetMissionRewardInfoFail"; } }
        [ProtoMember(1)]public GetMissionRewardInfoFail.FailedReason Reason { get; set; }
        public enum FailedReason {MissionNotFound, MissionIsNotAvailable}
        public GetMissionRewardInfoFail() {
        }
        public static readonly GetMissionRewardInfoFail Default = new GetMissionRewardInfoFail();
        public static readonly GetMissionRewardInfoFail MissionNotFound = new GetMissionRewardInfoFail { Reason = FailedReason.MissionNotFound };
        public static readonly GetMissionRewardInfoFail MissionIsNotAvailable = new GetMissionRewardInfoFail { Reason = FailedReason.MissionIsNotAvailable };
    }
    [ProtoContract()] 
    public class CompletePurchase: Message {
        public override int Id { get { return 1426606886; } }
        public override string Name { get { return "CompletePurchase"; } }
        [ProtoMember(1)]public int PackageId { get; set; }
        /// <summary>
        /// DepositAmount is a binary floating-point double, so an amount such as 0.1 is not held
        /// exactly, and DepositCurrency is a separate string that is null unless set.
        /// </summary>
        [ProtoMember(2)]public double DepositAmount { get; set; }
        [ProtoMember(3)]public string DepositCurrency { get; set; }
        /// <summary>
        /// DecisionTime uses protobuf-net's built-in TimeSpan handling, so it travels as a duration
        /// rather than a point in time.
        /// </summary>
        [ProtoMember(4)]public TimeSpan DecisionTime { get; set; }
        /// <summary>
        /// Receipt is an opaque string passed through as is; Default carries null.
        /// </summary>
        [ProtoMember(5)]public string Receipt { get; set; }
        public CompletePurchase() {
        }
        public static readonly CompletePurchase Default = new CompletePurchase();
    }
    [ProtoContract()] 
    public class CompletePurchaseSuccess: Message {
        public override int Id { get { return 2117141453; } }
        public override string Name { get { return "CompletePurchaseSuccess"; } }
        /// <summary>
        /// Reward is a reference that Default leaves null, so a success built from Default carries
        /// no reward.
        /// </summary>
        [ProtoMember(1)]public UserReward Reward { get; set; }
        public CompletePurchaseSuccess() {
        }
        public static readonly CompletePurchaseSuccess Default = new CompletePurchaseSuccess();
    }
    [ProtoContract()] 
    public class CompletePurchaseFail: Message {
        public override int Id { get { return 361907459; } }
        public override string Name { get { return "CompletePurchaseFail"; } }
        [ProtoMember(1)]public CompletePurchaseFail.FailedReason Reason { get; set; }
        /// <summary>
        /// The six reasons are numbered 0 to 5; Default matches PackageNotFound, and
        /// DuplicatedTransaction, as the last member, travels as 5.
        /// </summary>
        public enum FailedReason {PackageNotFound, NotRelevant, InvalidPrice, ValidationFailed, ProductMismatch, DuplicatedTransaction}
        public CompletePurchaseFail() {
        }
        public static readonly CompletePurchaseFail Default = new CompletePurchaseFail();
        public static readonly CompletePurchaseFail PackageNotFound = new CompletePurchaseFail { Reason = FailedReason.PackageNotFound };
        public static readonly CompletePurchaseFail NotRelevant = new CompletePurchaseFail { Reason = FailedReason.NotRelevant };
        public static readonly CompletePurchaseFail InvalidPrice = new CompletePurchaseFail { Reason = FailedReason.InvalidPrice };
        public static readonly CompletePurchaseFail ValidationFailed = new CompletePurchaseFail { Reason = FailedReason.ValidationFailed };
        public static readonly CompletePurchaseFail ProductMismatch = new CompletePurchaseFail { Reason = FailedReason.ProductMismatch };
        public static readonly CompletePurchaseFail DuplicatedTransaction = new CompletePurchaseFail { Reason = FailedReason.DuplicatedTransaction };
    }
    [ProtoContract()] 
    public class RollbackPurchase: Message {
        public override int Id { get { return 1120360667; } }
        public override string Name { get { return "RollbackPurchase"; } }
        /// <summary>
        /// Tags 1 to 4 match CompletePurchase field for field in both name and type, but tag 5
        /// holds Status here and Receipt there, so the two bodies agree only up to tag 4.
        /// </summary>
        [ProtoMember(1)]public int PackageId { get; set; }
        [ProtoMember(2)]public double DepositAmount { get; set; }
        [ProtoMember(3)]public string DepositCurrency { get; set; }
        [ProtoMember(4)]public TimeSpan DecisionTime { get; set; }
        /// <summary>
        /// Status is an enum from Motor.Shared.Enums and travels as its underlying integer, so an
        /// absent field reads as that enum's 0 value.
        /// </summary>
        [ProtoMember(5)]public Motor.Shared.Enums.PurchaseStatus Status { get; set; }
        public RollbackPurchase() {
        }
        public static readonly RollbackPurchase Default = new RollbackPurchase();
    }
    [ProtoContract()] 
    public class RollbackPurchaseSuccess: Message {
        public override int Id { get { return 157797864; } }
        public override string Name { get { return "RollbackPurchaseSuccess"; } }
        public RollbackPurchaseSuccess() {
        }
        public static readonly RollbackPurchaseSuccess Default = new RollbackPurchaseSuccess();
    }
    [ProtoContract()] 
    public class RollbackPurchaseFail: Message {
        public override int Id { get { return 1519762033; } }
        public override string Name { get { return "RollbackPurchaseFail"; } }
        [ProtoMember(1)]public RollbackPurchaseFail.FailedReason Reason { get; set; }
        /// <summary>
        /// These three reasons have the same names in the same order as the first three of
        /// CompletePurchaseFail, so numbers 0 to 2 name the same cases in both enums; the other
        /// three have no counterpart here.
        /// </summary>
        public enum FailedReason {PackageNotFound, NotRelevant, InvalidPrice}
        public RollbackPurchaseFail() {
        }
        public static readonly RollbackPurchaseFail Default = new RollbackPurchaseFail();
        public static readonly RollbackPurchaseFail PackageNotFound = new RollbackPurchaseFail { Reason = FailedReason.PackageNotFound };
        public static readonly RollbackPurchaseFail NotRelevant = new RollbackPurchaseFail { Reason = FailedReason.NotRelevant };
        public static readonly RollbackPurchaseFail InvalidPrice = new RollbackPurchaseFail { Reason = FailedReason.InvalidPrice };
    }
    [ProtoContract()] 
    public class UserUpdateResponse: Message {
        public override int Id { get { return 677292295; } }
        public override string Name { get { return "UserUpdateResponse"; } }
        /// <summary>
        /// These are nullable, and protobuf-net does not write a null, so a reader sees null for a
        /// field that was never set and can tell it from an explicit 0, unlike the plain int fields
        /// elsewhere.
        /// </summary>
        [ProtoMember(1)]public int? Coins { get; set; }
        [ProtoMember(2)]public int? Energy { get; set; }
        [ProtoMember(3)]public int? Gems { get; set; }
        [ProtoMember(4)]public int? Dust { get; set; }
        public UserUpdateResponse() {
        }
        public static readonly UserUpdateResponse Default = new UserUpdateResponse();
    }
    [ProtoContract()] 
    public class BeginPvpSearch: Message {
        public override int Id { get { return 1937929932; } }
        public override string Name { get { return "BeginPvpSearch"; } }
        /// <summary>
        /// ChampionId is a plain int, and Tutorial defaults to false, so a request built from
        /// Default asks for an ordinary search with champion 0.
        /// </summary>
        [ProtoMember(1)]public int ChampionId { get; set; }
        [ProtoMember(2)]public bool Tutorial { get; set; }
        public BeginPvpSearch() {
        }
        public static readonly BeginPvpSearch Default = new BeginPvpSearch();
    }
    [ProtoContract()] 
    public class BeginPvpSearchSuccess: Message {
        public override int Id { get { return 301691168; } }
        public override string Name { get { return "BeginPvpSearchSuccess"; } }
        public BeginPvpSearchSuccess() {
        }
        public static readonly BeginPvpSearchSuccess Default = new BeginPvpSearchSuccess();
    }
    [ProtoContract()] 
    public class BeginPvpSearchFail: Message {
        public override int Id { get { return 593644298; } }
        public override string Name { get { return "BeginPvpSearchFail"; } }
        [ProtoMember(1)]public BeginPvpSearchFail.FailedReason Reason { get; set; }
        /// <summary>
        /// Five reasons numbered 0 to 4; Default matches AlreadyInPvp, and NameNotSet travels as 4.
        /// </summary>
        public enum FailedReason {AlreadyInPvp, AlreadyInPvpSearch, ChampionNotFound, MissionFinishRequired, NameNotSet}
        public BeginPvpSearchFail() {
        }
        public static readonly BeginPvpSearchFail Default = new BeginPvpSearchFail();
        public static readonly BeginPvpSearchFail AlreadyInPvp = new BeginPvpSearchFail { Reason = FailedReason.AlreadyInPvp };
        public static readonly BeginPvpSearchFail AlreadyInPvpSearch = new BeginPvpSearchFail { Reason = FailedReason.AlreadyInPvpSearch };
        public static readonly BeginPvpSearchFail ChampionNotFound = new BeginPvpSearchFail { Reason = FailedReason.ChampionNotFound };
        public static readonly BeginPvpSearchFail MissionFinishRequired = new BeginPvpSearchFail { Reason = FailedReason.MissionFinishRequired };
        public static readonly BeginPvpSearchFail NameNotSet = new BeginPvpSearchFail { Reason = FailedReason.NameNotSet };
    }
    [ProtoContract()] 
    public class CancelPvpSearch: Message {
        public override int Id { get { return 511988331; } }
        public override string Name { get { return "CancelPvpSearch"; } }
        public CancelPvpSearch() {
        }
        public static readonly CancelPvpSearch Default = new CancelPvpSearch();
    }
    [ProtoContract()] 
    public class CancelPvpSearchSuccess: Message {
        public override int Id { get { return 1081195024; } }
        public override string Name { get { return "CancelPvpSearchSuccess"; } }
        public CancelPvpSearchSuccess() {
        }
        public static readonly CancelPvpSearchSuccess Default = new CancelPvpSearchSuccess();
    }
    [ProtoContract()] 
    public class CancelPvpSearchFail: Message {
        public override int Id { get { return 58118645; } }
        public override string Name { get { return "CancelPvpSearchFail"; } }
        [ProtoMember(1)]public CancelPvpSearchFail.FailedReason Reason { get; set; }
        public enum FailedReason {NotInPvpSearch}
        public CancelPvpSearchFail() {
        }
        public static readonly CancelPvpSearchFail Default = new CancelPvpSearchFail();
        public static readonly CancelPvpSearchFail NotInPvpSearch = new CancelPvpSearchFail { Reason = FailedReason.NotInPvpSearch };
    }
    [ProtoContract()] 
    public class PvpSearchCompleted: Message {
        public override int Id { get { return 207494938; } }
        public override string Name { get { return "PvpSearchCompleted"; } }
        /// <summary>
        /// You and Opponent share the PvpProfile type and differ only by tag, so swapping the tags
        /// would swap the sides a reader sees.
        /// </summary>
        [ProtoMember(1)]public PvpProfile You { get; set; }
        [ProtoMember(2)]public PvpProfile Opponent { get; set; }
        [ProtoMember(3)]public string Area { get; set; }
        /// <summary>
        /// Seed is an int carried as is; nothing here derives or checks it.
        /// </summary>
        [ProtoMember(4)]public int Seed { get; set; }
        [ProtoMember(5)]public bool FirstTurn { get; set; }
        /// <summary>
        /// PreparationTime and DefaultTurnTime are durations, and on Default both are
        /// TimeSpan.Zero.
        /// </summary>
        [ProtoMember(6)]public TimeSpan PreparationTime { get; set; }
        [ProtoMember(7)]public TimeSpan DefaultTurnTime { get; set; }
        public PvpSearchCompleted() {
        }
        public static readonly PvpSearchCompleted Default = new PvpSearchCompleted();
    }
    [ProtoContract()] 
    public class PvpSearchTimedout: Message {
        public override int Id { get { return 1158060342; } }
        public override string Name { get { return "PvpSearchTimedout"; } }
        public PvpSearchTimedout() {
        }
        public static readonly PvpSearchTimedout Default = new PvpSearchTimedout();
    }
    [ProtoContract()] 
    public class PvpRevengeAsked: Message {
        public override int Id { get { return 1459515213; } }
        public override string Name { get { return "PvpRevengeAsked"; } }
        [ProtoMember(1)]public string OpponentName { get; set; }
        /// <summary>
        /// RevengeRequestTime is a TimeSpan, a length of time rather than a clock time, and is zero
        /// on Default.
        /// </summary>
        [ProtoMember(2)]public TimeSpan RevengeRequestTime { get; set; }
        public PvpRevengeAsked() {
        }
        public static readonly PvpRevengeAsked Default = new PvpRevengeAsked();
    }
    [ProtoContract()] 
    public class PvpRevengeCanceled: Message {
        public override int Id { get { return 1801019554; } }
        public override string Name { get { return "PvpRevengeCanceled"; } }
        [ProtoMember(1)]public PvpRevengeCanceled.CancelReason Reason { get; set; }
        /// <summary>
        /// Named CancelReason rather than FailedReason; Timedout is 0, so Default and an absent
        /// field both read as Timedout.
        /// </summary>
        public enum CancelReason {Timedout, Canceled}
        public PvpRevengeCanceled() {
        }
        public static readonly PvpRevengeCanceled Default = new PvpRevengeCanceled();
        public static readonly PvpRevengeCanceled Timedout = new PvpRevengeCanceled { Reason = CancelReason.Timedout };
        public static readonly PvpRevengeCanceled Canceled = new PvpRevengeCanceled { Reason = CancelReason.Canceled };
    }
    [ProtoContract()] 
    public class PvpActorChanged: Message {
        public override int Id { get { return 1980888950; } }
        public override string Name { get { return "PvpActorChanged"; } }
        [ProtoMember(1)]public bool YourTurn { get; set; }
        /// <summary>
        /// As a worked case, a TurnTime of 30 s with Rutc 2 s in the past leaves 28 s for the turn.
        /// </summary>
        [ProtoMember(2)]public TimeSpan TurnTime { get; set; }
        /// <summary>
        /// Rutc is not on the wire: it is the UTC time this instance was made, which for a received
        /// message is when it was read, so the receiver can take the time since off TurnTime.
        /// </summary>
        public DateTime Rutc { get; set; } = DateTime.UtcNow;
        public PvpActorChanged() {
        }
        /// <summary>
        /// Default's Rutc is set once, when the static field is initialized, so reading Rutc on
        /// Default gives that moment and not the current time.
        /// </summary>
        public static readonly PvpActorChanged Default = new PvpActorChanged();
    }
    [ProtoContract()] 
    public class PvpBattleDrop: Message {
        public override int Id { get { return 1462119366; } }
        public override string Name { get { return "PvpBattleDrop"; } }
        [ProtoMember(1)]public PvpBattleDrop.DropReason Reason { get; set; }
        /// <summary>
        /// The only member, Timedout, is 0, so Default and the Timedout instance carry the same
        /// Reason.
        /// </summary>
        public enum DropReason {Timedout}
        public PvpBattleDrop() {
        }
        public static readonly PvpBattleDrop Default = new PvpBattleDrop();
        public static readonly PvpBattleDrop Timedout = new PvpBattleDrop { Reason = DropReason.Timedout };
    }
    [ProtoContract()] 
    public class PvpBattleReady: Message {
        public override int Id { get { return 612674991; } }
        public override string Name { get { return "PvpBattleReady"; } }
        public PvpBattleReady() {
        }
        public static readonly PvpBattleReady Default = new PvpBattleReady();
    }
    [ProtoContract()] 
    public class PvpBattleReadySuccess: Message {
        public override int Id { get { return 376027920; } }
        public override string Name { get { return "PvpBattleReadySuccess"; } }
        public PvpBattleReadySuccess() {
        }
        public static readonly PvpBattleReadySuccess Default = new PvpBattleReadySuccess();
    }
    [ProtoContract()] 
    public class PvpBattleReadyFail: Message {
        public override int Id { get { return 395952086; } }
        public override string Name { get { return "PvpBattleReadyFail"; } }
        [ProtoMember(1)]public PvpBattleReadyFail.FailedReason Reason { get; set; }
        /// <summary>
        /// Three reasons numbered 0 to 2; ReadySet travels as 1 and Default matches NotInPvp.
        /// </summary>
        public enum FailedReason {NotInPvp, ReadySet, PveBattle}
        public PvpBattleReadyFail() {
        }
        public static readonly PvpBattleReadyFail Default = new PvpBattleReadyFail();
        public static readonly PvpBattleReadyFail NotInPvp = new PvpBattleReadyFail { Reason = FailedReason.NotInPvp };
        public static readonly PvpBattleReadyFail ReadySet = new PvpBattleReadyFail { Reason = FailedReason.ReadySet };
        public static readonly PvpBattleReadyFail PveBattle = new PvpBattleReadyFail { Reason = FailedReason.PveBattle };
    }
    [ProtoContract()] 
    public class PvpShowEmotion: Message {
        public override int Id { get { return 903892107; } }
        public override string Name { get { return "PvpShowEmotion"; } }
        /// <summary>
        /// Emotion is a plain int code with no range check in this type.
        /// </summary>
        [ProtoMember(1)]public int Emotion { get; set; }
        public PvpShowEmotion() {
        }
        public static readonly PvpShowEmotion Default = new PvpShowEmotion();
    }
    [ProtoContract()] 
    public class PvpShowEmotionSuccess: Message {
        public override int Id { get { return 739166633; } }
        public override string Name { get { return "PvpShowEmotionSuccess"; } }
        public PvpShowEmotionSuccess() {
        }
        public static readonly PvpShowEmotionSuccess Default = new PvpShowEmotionSuccess();
    }
    [ProtoContract()] 
    public class PvpShowEmotionFail: Message {
        public override int Id { get { return 723999164; } }
        public override string Name { get { return "PvpShowEmotionFail"; } }
        [ProtoMember(1)]public PvpShowEmotionFail.FailedReason Reason { get; set; }
        /// <summary>
        /// These names match PvpGiveUpFail's reasons, but each class nests its own enum, so values
        /// of the two are separate types even though both use 0 for NotInPvp and 1 for NotReady.
        /// </summary>
        public enum FailedReason {NotInPvp, NotReady}
        public PvpShowEmotionFail() {
        }
        public static readonly PvpShowEmotionFail Default = new PvpShowEmotionFail();
        public static readonly PvpShowEmotionFail NotInPvp = new PvpShowEmotionFail { Reason = FailedReason.NotInPvp };
        public static readonly PvpShowEmotionFail NotReady = new PvpShowEmotionFail { Reason = FailedReason.NotReady };
    }
    [ProtoContract()] 
    public class PvpGiveUp: Message {
        public override int Id { get { return 893982761; } }
        public override string Name { get { return "PvpGiveUp"; } }
        public PvpGiveUp() {
        }
        public static readonly PvpGiveUp Default = new PvpGiveUp();
    }
    [ProtoContract()] 
    public class PvpGiveUpSuccess: Message {
        public override int Id { get { return 888053806; } }
        public override string Name { get { return "PvpGiveUpSuccess"; } }
        public PvpGiveUpSuccess() {
        }
        public static readonly PvpGiveUpSuccess Default = new PvpGiveUpSuccess();
    }
    [ProtoContract()] 
    public class PvpGiveUpFail: Message {
        public override int Id { get { return 723661316; } }
        public override string Name { get { return "PvpGiveUpFail"; } }
        [ProtoMember(1)]public PvpGiveUpFail.FailedReason Reason { get; set; }
        /// <summary>
        /// Default here matches NotInPvp, since that member is 0.
        /// </summary>
        public enum FailedReason {NotInPvp, NotReady}
        public PvpGiveUpFail() {
        }
        public static readonly PvpGiveUpFail Default = new PvpGiveUpFail();
        public static readonly PvpGiveUpFail NotInPvp = new PvpGiveUpFail { Reason = FailedReason.NotInPvp };
        public static readonly PvpGiveUpFail NotReady = new PvpGiveUpFail { Reason = FailedReason.NotReady };
    }
    [ProtoContract()] 
    public class PvpCastEntity: Message {
        public override int Id { get { return 2100611628; } }
        public override string Name { get { return "PvpCastEntity"; } }
        /// <summary>
        /// CardId is an ObjectId reference that is null on Default, while CardType and Index are
        /// plain ints with no range check here, so Default casts card type 0 at index 0 with no id.
        /// </summary>
        [ProtoMember(1)]public ObjectId CardId { get; set; }
        [ProtoMember(2)]public int CardType { get; set; }
        [ProtoMember(3)]public int Index { get; set; }
        public PvpCastEntity() {
        }
        public static readonly PvpCastEntity Default = new PvpCastEntity();
    }
    [ProtoContract()] 
    public class PvpCastEntitySuccess: Message {
        /// <summary>
        /// The success reply carries no fields; its arrival is the whole answer.
        /// </summary>
        public override int Id { get { return 1608129071; } }
        public override string Name { get { return "PvpCastEntitySuccess"; } }
        public PvpCastEntitySuccess() {
        }
        public static readonly PvpCastEntitySuccess Default = new PvpCastEntitySuccess();
    }
}
