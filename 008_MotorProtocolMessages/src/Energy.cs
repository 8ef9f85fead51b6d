/*
 * Defines the request and reply message types for energy purchases, deck edits, unit and spell
 * upgrades and evolution, mission start and finish, boss attacks and chest rewards, all serialized
 * with protobuf-net. Most requests are followed by a Success class that carries the result data
 * and a Fail class that carries one FailedReason enum value. Every Message subclass overrides Id
 * with its own integer constant and Name with its class name, and exposes a static Default
 * instance. Each Fail class with a reason enum also exposes one prebuilt static instance per
 * reason.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Motor.Protocol.Messages
{
    /// <summary>
    /// [ProtoContract] tells protobuf-net to serialize only the members marked [ProtoMember]. Id,
    /// Name and the static fields carry no such mark, so this class adds none of them to its own
    /// serialized fields.
    /// </summary>
    [ProtoContract]
    public class GetEnergyCost : Message
    {
        /// <summary>
        /// Each class in this file returns a different constant. Keep the values distinct and
        /// unchanged so that the types stay distinguishable by Id.
        /// </summary>
        public override int Id { get { return 1217220539; } }
        /// <summary>
        /// Name is a string literal copied from the class name, so renaming the class leaves this
        /// string as it was; change both together.
        /// </summary>
        public override string Name { get { return "GetEnergyCost"; } }

        /// <summary>
        /// Field number 1 on the wire. A new instance holds 0 until it is set.
        /// </summary>
        [ProtoMember(1)]
        public int Amount { get; set; }

        /// <summary>
        /// Default is one instance shared by every reader, with all properties at their type
        /// defaults (here Amount is 0). Its setters are public, so any assignment through Default
        /// is seen by every code path that reads it. Build a new instance when values must differ.
        /// </summary>
        public static readonly GetEnergyCost Default = new GetEnergyCost();
    }

    [ProtoContract]
    public class GetEnergyCostSuccess : Message
    {
        public override int Id { get { return 2002970593; } }
        public override string Name { get { return "GetEnergyCostSuccess"; } }

        /// <summary>
        /// EnergyAmount and Gems are independent fields 1 and 2. Nothing in this class ties one
        /// value to the other, so the sender must set both.
        /// </summary>
        [ProtoMember(1)]
        public int EnergyAmount { get; set; }

        [ProtoMember(2)]
        public int Gems { get; set; }

        public static readonly GetEnergyCostSuccess Default = new GetEnergyCostSuccess();
    }

    /// <summary>
    /// This class declares no [ProtoMember] fields, so the type alone is the whole reply. Unlike
    /// the other Fail classes, it has no reason to read.
    /// </summary>
    [ProtoContract]
    public class GetEnergyCostFail : Message
    {
        public override int Id { get { return 897360960; } }
        public override string Name { get { return "GetEnergyCostFail"; } }

        public static readonly GetEnergyCostFail Default = new GetEnergyCostFail();
    }

    [ProtoContract]
    public class BuyEnergy : Message
    {
        public override int Id { get { return 1087983078; } }
        public override string Name { get { return "BuyEnergy"; } }

        /// <summary>
        /// Field 1, an int that is 0 on a new instance. The value 0 looks the same whether it was
        /// set or left unset.
        /// </summary>
        [ProtoMember(1)]
        public int Amount { get; set; }

        public static readonly BuyEnergy Default = new BuyEnergy();
    }

    [ProtoContract]
    public class BuyEnergySuccess : Message
    {
        public override int Id { get { return 1388514654; } }
        public override string Name { get { return "BuyEnergySuccess"; } }

        /// <summary>
        /// A new instance holds DateTime.MinValue. protobuf-net writes DateTime with its own
        /// built-in handling rather than as a plain integer.
        /// </summary>
        [ProtoMember(1)]
        public DateTime ServerTime { get; set; }

        public static readonly BuyEnergySuccess Default = new BuyEnergySuccess();
    }

    [ProtoContract]
    public class BuyEnergyFail : Message
    {
        /// <summary>
        /// Values are explicit because the enum's number, not its name, is what is serialized.
        /// NotEnoughGems is 0, so a new BuyEnergyFail or Default reports NotEnoughGems unless
        /// Reason is assigned.
        /// </summary>
        public enum FailedReason
        {
            NotEnoughGems = 0,
            WrongEnergyAmount = 1
        }

        public override int Id { get { return 100380617; } }
        public override string Name { get { return "BuyEnergyFail"; } }

        [ProtoMember(1)]
        public BuyEnergyFail.FailedReason Reason { get; set; }

        /// <summary>
        /// Default and NotEnoughGems both hold Reason 0 but are separate objects. Test Reason
        /// rather than comparing references to these statics.
        /// </summary>
        public static readonly BuyEnergyFail Default = new BuyEnergyFail();
        public static readonly BuyEnergyFail NotEnoughGems = new BuyEnergyFail { Reason = FailedReason.NotEnoughGems };
        public static readonly BuyEnergyFail WrongEnergyAmount = new BuyEnergyFail { Reason = FailedReason.WrongEnergyAmount };
    }

    [ProtoContract]
    public class UpdateDeck : Message
    {
        public override int Id { get { return 1912508661; } }
        public override string Name { get { return "UpdateDeck"; } }

        [ProtoMember(1)]
        public int ChampionId { get; set; }

        /// <summary>
        /// Units and Spells are never initialized here, so a new UpdateDeck, including Default, has
        /// both set to null. Assign a list before adding ObjectId entries.
        /// </summary>
        [ProtoMember(2)]
        public List<Motor.Shared.ObjectId> Units { get; set; }

        [ProtoMember(3)]
        public List<Motor.Shared.ObjectId> Spells { get; set; }

        public static readonly UpdateDeck Default = new UpdateDeck();
    }

    [ProtoContract]
    public class UpdateDeckSuccess : Message
    {
        public override int Id { get { return 253954064; } }
        public override string Name { get { return "UpdateDeckSuccess"; } }

        public static readonly UpdateDeckSuccess Default = new UpdateDeckSuccess();
    }

    [ProtoContract]
    public class UpdateDeckFail : Message
    {
        /// <summary>
        /// Units and spells each get two reasons: one for a deck that is invalid and one for an
        /// item that is not found. ChampionNotFound is 0, so an unset Reason reads as
        /// ChampionNotFound.
        /// </summary>
        public enum FailedReason
        {
            ChampionNotFound = 0,
            InvalidDeckUnits = 1,
            InvalidDeckSpells = 2,
            SpellNotFound = 3,
            UnitNotFound = 4
        }

        public override int Id { get { return 1095703944; } }
        public override string Name { get { return "UpdateDeckFail"; } }

        [ProtoMember(1)]
        public UpdateDeckFail.FailedReason Reason { get; set; }

        /// <summary>
        /// Each static holds a single fixed Reason and is shared, so setting Reason on one of them
        /// would change what every later sender of that static transmits.
        /// </summary>
        public static readonly UpdateDeckFail Default = new UpdateDeckFail();
        public static readonly UpdateDeckFail ChampionNotFound = new UpdateDeckFail { Reason = FailedReason.ChampionNotFound };
        public static readonly UpdateDeckFail InvalidDeckUnits = new UpdateDeckFail { Reason = FailedReason.InvalidDeckUnits };
        public static readonly UpdateDeckFail InvalidDeckSpells = new UpdateDeckFail { Reason = FailedReason.InvalidDeckSpells };
        public static readonly UpdateDeckFail SpellNotFound = new UpdateDeckFail { Reason = FailedReason.SpellNotFound };
        public static readonly UpdateDeckFail UnitNotFound = new UpdateDeckFail { Reason = FailedReason.UnitNotFound };
    }

    [ProtoContract]
    public class GetUnitUpgradeInfo : Message
    {
        public override int Id { get { return 558568295; } }
        public override string Name { get { return "GetUnitUpgradeInfo"; } }

        /// <summary>
        /// ObjectId comes from Motor.Shared and is field 1. Champions elsewhere in this file are
        /// identified by plain int instead.
        /// </summary>
        [ProtoMember(1)]
        public Motor.Shared.ObjectId UnitId { get; set; }

        /// <summary>
        /// Field 2 is a bool that is false on a new instance, so Default asks with NextEvolution
        /// false.
        /// </summary>
        [ProtoMember(2)]
        public bool NextEvolution { get; set; }

        public static readonly GetUnitUpgradeInfo Default = new GetUnitUpgradeInfo();
    }

    [ProtoContract]
    public class GetUnitUpgradeInfoSuccess : Message
    {
        public override int Id { get { return 257604537; } }
        public override string Name { get { return "GetUnitUpgradeInfoSuccess"; } }

        /// <summary>
        /// Coins, Gems and Dust are fields 1 to 3 and are each 0 when unset. Unit is field 4 and
        /// stays null unless assigned.
        /// </summary>
        [ProtoMember(1)]
        public int Coins { get; set; }

        [ProtoMember(2)]
        public int Gems { get; set; }

        [ProtoMember(3)]
        public int Dust { get; set; }

        [ProtoMember(4)]
        public UserUnit Unit { get; set; }

        public static readonly GetUnitUpgradeInfoSuccess Default = new GetUnitUpgradeInfoSuccess();
    }

    [ProtoContract]
    public class GetUnitUpgradeInfoFail : Message
    {
        /// <summary>
        /// UnitNotFound 0 and MaxLevelGained 1 have the same numbers as in UpgradeUnitFail, but 2
        /// differs. Casting GetUnitUpgradeInfoFail.MaxEvolutionGained (2) to
        /// UpgradeUnitFail.FailedReason gives NotEnoughCoins, because the number is kept and the
        /// name is not.
        /// </summary>
        public enum FailedReason
        {
            UnitNotFound = 0,
            MaxLevelGained = 1,
            MaxEvolutionGained = 2
        }

        public override int Id { get { return 1980911692; } }
        public override string Name { get { return "GetUnitUpgradeInfoFail"; } }

        [ProtoMember(1)]
        public GetUnitUpgradeInfoFail.FailedReason Reason { get; set; }

        public static readonly GetUnitUpgradeInfoFail Default = new GetUnitUpgradeInfoFail();
        public static readonly GetUnitUpgradeInfoFail UnitNotFound = new GetUnitUpgradeInfoFail { Reason = FailedReason.UnitNotFound };
        public static readonly GetUnitUpgradeInfoFail MaxLevelGained = new GetUnitUpgradeInfoFail { Reason = FailedReason.MaxLevelGained };
        public static readonly GetUnitUpgradeInfoFail MaxEvolutionGained = new GetUnitUpgradeInfoFail { Reason = FailedReason.MaxEvolutionGained };
    }

    [ProtoContract]
    public class UpgradeUnit : Message
    {
        public override int Id { get { return 1422191252; } }
        public override string Name { get { return "UpgradeUnit"; } }

        /// <summary>
        /// The only field is the unit's ObjectId. Nothing else about the upgrade is sent with this
        /// request.
        /// </summary>
        [ProtoMember(1)]
        public Motor.Shared.ObjectId UnitId { get; set; }

        public static readonly UpgradeUnit Default = new UpgradeUnit();
    }

    [ProtoContract]
    public class UpgradeUnitSuccess : Message
    {
        public override int Id { get { return 83619452; } }
        public override string Name { get { return "UpgradeUnitSuccess"; } }

        /// <summary>
        /// Unit is the single field and is null on a new instance, including Default.
        /// </summary>
        [ProtoMember(1)]
        public UserUnit Unit { get; set; }

        public static readonly UpgradeUnitSuccess Default = new UpgradeUnitSuccess();
    }

    [ProtoContract]
    public class UpgradeUnitFail : Message
    {
        /// <summary>
        /// UnitNotFound is 0, so Default reports UnitNotFound. NotEnoughCoins and NotEnoughDust are
        /// separate values, so a reply names one shortage only.
        /// </summary>
        public enum FailedReason
        {
            UnitNotFound = 0,
            MaxLevelGained = 1,
            NotEnoughCoins = 2,
            NotEnoughDust = 3
        }

        public override int Id { get { return 181052849; } }
        public override string Name { get { return "UpgradeUnitFail"; } }

        [ProtoMember(1)]
        public UpgradeUnitFail.FailedReason Reason { get; set; }

        public static readonly UpgradeUnitFail Default = new UpgradeUnitFail();
        public static readonly UpgradeUnitFail UnitNotFound = new UpgradeUnitFail { Reason = FailedReason.UnitNotFound };
        public static readonly UpgradeUnitFail MaxLevelGained = new UpgradeUnitFail { Reason = FailedReason.MaxLevelGained };
        public static readonly UpgradeUnitFail NotEnoughCoins = new UpgradeUnitFail { Reason = FailedReason.NotEnoughCoins };
        public static readonly UpgradeUnitFail NotEnoughDust = new UpgradeUnitFail { Reason = FailedReason.NotEnoughDust };
    }

    [ProtoContract]
    public class EvolveUnit : Message
    {
        public override int Id { get { return 786742464; } }
        public override string Name { get { return "EvolveUnit"; } }

        /// <summary>
        /// Same single-field shape as UpgradeUnit: field 1 is the unit's ObjectId.
        /// </summary>
        [ProtoMember(1)]
        public Motor.Shared.ObjectId UnitId { get; set; }

        public static readonly EvolveUnit Default = new EvolveUnit();
    }

    [ProtoContract]
    public class EvolveUnitSuccess : Message
    {
        public override int Id { get { return 1536417833; } }
        public override string Name { get { return "EvolveUnitSuccess"; } }

        /// <summary>
        /// Unit is null unless assigned, as with UpgradeUnitSuccess.
        /// </summary>
        [ProtoMember(1)]
        public UserUnit Unit { get; set; }

        public static readonly EvolveUnitSuccess Default = new EvolveUnitSuccess();
    }

    [ProtoContract]
    public class EvolveUnitFail : Message
    {
        /// <summary>
        /// MaxEvolutionGained is 1 here but 2 in GetUnitUpgradeInfoFail. Values with the same name
        /// in different enums cannot be exchanged by number.
        /// </summary>
        public enum FailedReason
        {
            UnitNotFound = 0,
            MaxEvolutionGained = 1,
            MaxLevelNotGained = 2,
            NotEnoughCoins = 3,
            NotEnoughArtifacts = 4
        }

        public override int Id { get { return 1417487431; } }
        public override string Name { get { return "EvolveUnitFail"; } }

        [ProtoMember(1)]
        public EvolveUnitFail.FailedReason Reason { get; set; }

        public static readonly EvolveUnitFail Default = new EvolveUnitFail();
        public static readonly EvolveUnitFail UnitNotFound = new EvolveUnitFail { Reason = FailedReason.UnitNotFound };
        public static readonly EvolveUnitFail MaxEvolutionGained = new EvolveUnitFail { Reason = FailedReason.MaxEvolutionGained };
        public static readonly EvolveUnitFail MaxLevelNotGained = new EvolveUnitFail { Reason = FailedReason.MaxLevelNotGained };
        public static readonly EvolveUnitFail NotEnoughCoins = new EvolveUnitFail { Reason = FailedReason.NotEnoughCoins };
        public static readonly EvolveUnitFail NotEnoughArtifacts = new EvolveUnitFail { Reason = FailedReason.NotEnoughArtifacts };
    }

    [ProtoContract]
    public class GetSpellEvolutionCost : Message
    {
        public override int Id { get { return 327091232; } }
        public override string Name { get { return "GetSpellEvolutionCost"; } }

        /// <summary>
        /// Field 1 is the spell's ObjectId, in the same shape as the unit requests above.
        /// </summary>
        [ProtoMember(1)]
        public Motor.Shared.ObjectId SpellId { get; set; }

        public static readonly GetSpellEvolutionCost Default = new GetSpellEvolutionCost();
    }

    [ProtoContract]
    public class GetSpellEvolutionCostSuccess : Message
    {
        public override int Id { get { return 1075893445; } }
        public override string Name { get { return "GetSpellEvolutionCostSuccess"; } }

        /// <summary>
        /// Coins is the only cost field. Unlike GetUnitUpgradeInfoSuccess, this class has no Gems
        /// or Dust.
        /// </summary>
        [ProtoMember(1)]
        public int Coins { get; set; }

        public static readonly GetSpellEvolutionCostSuccess Default = new GetSpellEvolutionCostSuccess();
    }

    [ProtoContract]
    public class GetSpellEvolutionCostFail : Message
    {
        /// <summary>
        /// Only two reasons exist. SpellNotFound is 0 and is what Default reports.
        /// </summary>
        public enum FailedReason
        {
            SpellNotFound = 0,
            MaxEvolutionGained = 1
        }

        public override int Id { get { return 747094096; } }
        public override string Name { get { return "GetSpellEvolutionCostFail"; } }

        [ProtoMember(1)]
        public GetSpellEvolutionCostFail.FailedReason Reason { get; set; }

        public static readonly GetSpellEvolutionCostFail Default = new GetSpellEvolutionCostFail();
        public static readonly GetSpellEvolutionCostFail SpellNotFound = new GetSpellEvolutionCostFail { Reason = FailedReason.SpellNotFound };
        public static readonly GetSpellEvolutionCostFail MaxEvolutionGained = new GetSpellEvolutionCostFail { Reason = FailedReason.MaxEvolutionGained };
    }

    [ProtoContract]
    public class EvolveSpell : Message
    {
        public override int Id { get { return 1060207520; } }
        public override string Name { get { return "EvolveSpell"; } }

        [ProtoMember(1)]
        public Motor.Shared.ObjectId SpellId { get; set; }

        public static readonly EvolveSpell Default = new EvolveSpell();
    }

    [ProtoContract]
    public class EvolveSpellSuccess : Message
    {
        public override int Id { get { return 675677784; } }
        public override string Name { get { return "EvolveSpellSuccess"; } }

        /// <summary>
        /// Spell is field 1 and is null on a new instance.
        /// </summary>
        [ProtoMember(1)]
        public UserSpell Spell { get; set; }

        public static readonly EvolveSpellSuccess Default = new EvolveSpellSuccess();
    }

    [ProtoContract]
    public class EvolveSpellFail : Message
    {
        /// <summary>
        /// Numbers match EvolveUnitFail value for value, except that 2 is InsufficientLevel here
        /// where EvolveUnitFail has MaxLevelNotGained.
        /// </summary>
        public enum FailedReason
        {
            SpellNotFound = 0,
            MaxEvolutionGained = 1,
            InsufficientLevel = 2,
            NotEnoughCoins = 3,
            NotEnoughArtifacts = 4
        }

        public override int Id { get { return 748872206; } }
        public override string Name { get { return "EvolveSpellFail"; } }

        [ProtoMember(1)]
        public EvolveSpellFail.FailedReason Reason { get; set; }

        public static readonly EvolveSpellFail Default = new EvolveSpellFail();
        public static readonly EvolveSpellFail SpellNotFound = new EvolveSpellFail { Reason = FailedReason.SpellNotFound };
        public static readonly EvolveSpellFail MaxEvolutionGained = new EvolveSpellFail { Reason = FailedReason.MaxEvolutionGained };
        public static readonly EvolveSpellFail InsufficientLevel = new EvolveSpellFail { Reason = FailedReason.InsufficientLevel };
        public static readonly EvolveSpellFail NotEnoughCoins = new EvolveSpellFail { Reason = FailedReason.NotEnoughCoins };
        public static readonly EvolveSpellFail NotEnoughArtifacts = new EvolveSpellFail { Reason = FailedReason.NotEnoughArtifacts };
    }

    [ProtoContract]
    public class StartMission : Message
    {
        public override int Id { get { return 583937729; } }
        public override string Name { get { return "StartMission"; } }

        /// <summary>
        /// ChampionId and MissionId are plain ints, fields 1 and 2. AsTutorial is field 3 and is
        /// false unless set.
        /// </summary>
        [ProtoMember(1)]
        public int ChampionId { get; set; }

        [ProtoMember(2)]
        public int MissionId { get; set; }

        [ProtoMember(3)]
        public bool AsTutorial { get; set; }

        public static readonly StartMission Default = new StartMission();
    }

    [ProtoContract]
    public class StartMissionSuccess : Message
    {
        public override int Id { get { return 1197610938; } }
        public override string Name { get { return "StartMissionSuccess"; } }

        /// <summary>
        /// AttemptId is an ObjectId. FinishMission has a field with the same name and type. Area is
        /// a string that is null on a new instance.
        /// </summary>
        [ProtoMember(1)]
        public Motor.Shared.ObjectId AttemptId { get; set; }

        [ProtoMember(2)]
        public string Area { get; set; }

        public static readonly StartMissionSuccess Default = new StartMissionSuccess();
    }

    [ProtoContract]
    public class StartMissionFail : Message
    {
        /// <summary>
        /// Values run from 0 to 7 with no gaps. All but ChampionNotFound and NotEnoughEnergy
        /// concern special quests. Add new reasons only with new numbers so that existing ones keep
        /// their meaning.
        /// </summary>
        public enum FailedReason
        {
            ChampionNotFound = 0,
            NotEnoughEnergy = 1,
            SpecialQuestIsNotActive = 2,
            SpecialQuestIsNotAvailableByProgress = 3,
            MissionIsNotFirstInSpecialQuest = 4,
            SpecialQuestMissionWrongOrder = 5,
            SpecialQuestIsNotAvailable = 6,
            SpecialQuestChampionUsed = 7
        }

        public override int Id { get { return 1219717221; } }
        public override string Name { get { return "StartMissionFail"; } }

        [ProtoMember(1)]
        public StartMissionFail.FailedReason Reason { get; set; }

        public static readonly StartMissionFail Default = new StartMissionFail();
        public static readonly StartMissionFail ChampionNotFound = new StartMissionFail { Reason = FailedReason.ChampionNotFound };
        public static readonly StartMissionFail NotEnoughEnergy = new StartMissionFail { Reason = FailedReason.NotEnoughEnergy };
        public static readonly StartMissionFail SpecialQuestIsNotActive = new StartMissionFail { Reason = FailedReason.SpecialQuestIsNotActive };
        public static readonly StartMissionFail SpecialQuestIsNotAvailableByProgress = new StartMissionFail { Reason = FailedReason.SpecialQuestIsNotAvailableByProgress };
        public static readonly StartMissionFail MissionIsNotFirstInSpecialQuest = new StartMissionFail { Reason = FailedReason.MissionIsNotFirstInSpecialQuest };
        public static readonly StartMissionFail SpecialQuestMissionWrongOrder = new StartMissionFail { Reason = FailedReason.SpecialQuestMissionWrongOrder };
        public static readonly StartMissionFail SpecialQuestIsNotAvailable = new StartMissionFail { Reason = FailedReason.SpecialQuestIsNotAvailable };
        public static readonly StartMissionFail SpecialQuestChampionUsed = new StartMissionFail { Reason = FailedReason.SpecialQuestChampionUsed };
    }

    [ProtoContract]
    public class FinishMission : Message
    {
        public override int Id { get { return 220849512; } }
        public override string Name { get { return "FinishMission"; } }

        /// <summary>
        /// The six fields are numbered 1 to 6. The ints start at 0 and the bools at false.
        /// </summary>
        [ProtoMember(1)]
        public Motor.Shared.ObjectId AttemptId { get; set; }

        [ProtoMember(2)]
        public int MissionId { get; set; }

        [ProtoMember(3)]
        public int KilledGuardians { get; set; }

        [ProtoMember(4)]
        public int EnemyChampionHpLeft { get; set; }

        /// <summary>
        /// IsCompleted and ManuallyStopped are independent bools, so all four combinations can be
        /// sent. This class does not enforce any rule between them.
        /// </summary>
        [ProtoMember(5)]
        public bool IsCompleted { get; set; }

        [ProtoMember(6)]
        public bool ManuallyStopped { get; set; }

        public static readonly FinishMission Default = new FinishMission();
    }

    [ProtoContract]
    public class FinishMissionSuccess : Message
    {
        public override int Id { get { return 556283647; } }
        public override string Name { get { return "FinishMissionSuccess"; } }

        /// <summary>
        /// MissionReward is field 1 and QuestReward is field 8. Both are UserReward and both are
        /// null unless assigned.
        /// </summary>
        [ProtoMember(1)]
        public UserReward MissionReward { get; set; }

        /// <summary>
        /// This list, OpensSpecialQuests, Obelisks and LevelupRewards are all left null on a new
        /// instance, so readers must handle null as well as empty.
        /// </summary>
        [ProtoMember(2)]
        public List<int> MissionIds { get; set; }

        [ProtoMember(3)]
        public List<SpecialQuest> OpensSpecialQuests { get; set; }

        /// <summary>
        /// A new instance holds the zero value of Motor.Shared.Enums.MissionStar.
        /// </summary>
        [ProtoMember(4)]
        public Motor.Shared.Enums.MissionStar Stars { get; set; }

        [ProtoMember(5)]
        public List<Obelisk> Obelisks { get; set; }

        /// <summary>
        /// Field 6 is a DateTime that is DateTime.MinValue unless set, as in BuyEnergySuccess.
        /// </summary>
        [ProtoMember(6)]
        public DateTime ServerTime { get; set; }

        [ProtoMember(7)]
        public List<LevelupRewardInfo> LevelupRewards { get; set; }

        [ProtoMember(8)]
        public UserReward QuestReward { get; set; }

        public static readonly FinishMissionSuccess Default = new FinishMissionSuccess();
    }

    [ProtoContract]
    public class FinishMissionFail : Message
    {
        /// <summary>
        /// AttemptNotFound is 0, so an unset Reason reads as AttemptNotFound.
        /// </summary>
        public enum FailedReason
        {
            AttemptNotFound = 0,
            MissionNotFound = 1,
            InvalidQuestMission = 2
        }

        public override int Id { get { return 1115981968; } }
        public override string Name { get { return "FinishMissionFail"; } }

        [ProtoMember(1)]
        public FinishMissionFail.FailedReason Reason { get; set; }

        public static readonly FinishMissionFail Default = new FinishMissionFail();
        public static readonly FinishMissionFail AttemptNotFound = new FinishMissionFail { Reason = FailedReason.AttemptNotFound };
        public static readonly FinishMissionFail MissionNotFound = new FinishMissionFail { Reason = FailedReason.MissionNotFound };
        public static readonly FinishMissionFail InvalidQuestMission = new FinishMissionFail { Reason = FailedReason.InvalidQuestMission };
    }

    [ProtoContract]
    public class AttackBoss : Message
    {
        public override int Id { get { return 1396795861; } }
        public override string Name { get { return "AttackBoss"; } }

        [ProtoMember(1)]
        public int ChampionId { get; set; }

        /// <summary>
        /// Fields 1 to 3 repeat the UpdateDeck layout: ChampionId, then the Units and Spells lists,
        /// both null on a new instance.
        /// </summary>
        [ProtoMember(2)]
        public List<Motor.Shared.ObjectId> Units { get; set; }

        [ProtoMember(3)]
        public List<Motor.Shared.ObjectId> Spells { get; set; }

        public static readonly AttackBoss Default = new AttackBoss();
    }

    [ProtoContract]
    public class AttackBossSuccess : Message
    {
        /// <summary>
        /// This nested contract is not a Message and has no Id, Name or Default. It is serialized
        /// only as an entry of UnitsDamage, pairing a unit ObjectId (field 1) with an int Damage
        /// (field 2).
        /// </summary>
        [ProtoContract]
        public class UnitDamage
        {
            [ProtoMember(1)]
            public Motor.Shared.ObjectId UnitId { get; set; }

            [ProtoMember(2)]
            public int Damage { get; set; }
        }

        /// <summary>
        /// Same layout as UnitDamage, but keyed by SpellId. It appears only as entries of
        /// SpellsDamage.
        /// </summary>
        [ProtoContract]
        public class SpellDamage
        {
            [ProtoMember(1)]
            public Motor.Shared.ObjectId SpellId { get; set; }

            [ProtoMember(2)]
            public int Damage { get; set; }
        }

        public override int Id { get { return 188401487; } }
        public override string Name { get { return "AttackBossSuccess"; } }

        [ProtoMember(1)]
        public UserReward Reward { get; set; }

        /// <summary>
        /// ChampionDamage is a single int field, separate from the per-unit and per-spell damage
        /// lists.
        /// </summary>
        [ProtoMember(2)]
        public int ChampionDamage { get; set; }

        /// <summary>
        /// UnitsDamage and SpellsDamage are null on a new instance. As plain lists, they do not
        /// stop one id from appearing twice.
        /// </summary>
        [ProtoMember(3)]
        public List<UnitDamage> UnitsDamage { get; set; }

        [ProtoMember(4)]
        public List<SpellDamage> SpellsDamage { get; set; }

        public static readonly AttackBossSuccess Default = new AttackBossSuccess();
    }

    [ProtoContract]
    public class AttackBossFail : Message
    {
        /// <summary>
        /// NotFound and Used reasons come in pairs for the champion, units and spells, numbered 2
        /// to 7 in that order. NoActiveBoss is 0 and is what Default reports.
        /// </summary>
        public enum FailedReason
        {
            NoActiveBoss = 0,
            MissedTroops = 1,
            ChampionNotFound = 2,
            ChampionUsed = 3,
            UnitNotFound = 4,
            UnitUsed = 5,
            SpellNotFound = 6,
            SpellUsed = 7
        }

        public override int Id { get { return 233973240; } }
        public override string Name { get { return "AttackBossFail"; } }

        [ProtoMember(1)]
        public AttackBossFail.FailedReason Reason { get; set; }

        public static readonly AttackBossFail Default = new AttackBossFail();
        public static readonly AttackBossFail NoActiveBoss = new AttackBossFail { Reason = FailedReason.NoActiveBoss };
        public static readonly AttackBossFail MissedTroops = new AttackBossFail { Reason = FailedReason.MissedTroops };
        public static readonly AttackBossFail ChampionNotFound = new AttackBossFail { Reason = FailedReason.ChampionNotFound };
        public static readonly AttackBossFail ChampionUsed = new AttackBossFail { Reason = FailedReason.ChampionUsed };
        public static readonly AttackBossFail UnitNotFound = new AttackBossFail { Reason = FailedReason.UnitNotFound };
        public static readonly AttackBossFail UnitUsed = new AttackBossFail { Reason = FailedReason.UnitUsed };
        public static readonly AttackBossFail SpellNotFound = new AttackBossFail { Reason = FailedReason.SpellNotFound };
        public static readonly AttackBossFail SpellUsed = new AttackBossFail { Reason = FailedReason.SpellUsed };
    }

    [ProtoContract]
    public class CollectChestReward : Message
    {
        public override int Id { get { return 542279884; } }
        public override string Name { get { return "CollectChestReward"; } }

        /// <summary>
        /// ChestId is a plain int, field 1, which is 0 on a new instance.
        /// </summary>
        [ProtoMember(1)]
        public int ChestId { get; set; }

        public static readonly CollectChestReward Default = new CollectChestReward();
    }

    [ProtoContract]
    public class CollectChestRewardSuccess : Message
    {
        public override int Id { get { return 83984481; } }
        public override string Name { get { return "CollectChestRewardSuccess"; } }

        /// <summary>
        /// Coins, Dust and Gems are fields 1 to 3. Note that their order differs from
        /// GetUnitUpgradeInfoSuccess, where Gems comes before Dust.
        /// </summary>
        [ProtoMember(1)]
        public int Coins { get; set; }

        [ProtoMember(2)]
        public int Dust { get; set; }

        [ProtoMember(3)]
        public int Gems { get; set; }

        /// <summary>
        /// Units and Spells hold UnitAddedResult and SpellAddedResult entries and are null unless
        /// assigned.
        /// </summary>
        [ProtoMember(4)]
        public List<UnitAddedResult> Units { get; set; }

        [ProtoMember(5)]
        public List<SpellAddedResult> Spells { get; set; }

        /// <summary>
        /// protobuf-net writes a Dictionary as repeated key and value pairs. Dictionary keys are
        /// unique, so each key appears once. The property is null on a new instance.
        /// </summary>
        [ProtoMember(6)]
        public Dictionary<int, int> Artifacts { get; set; }

        /// <summary>
        /// Chest is field 7, a UserChest that is null unless assigned.
        /// </summary>
        [ProtoMember(7)]
        public UserChest Chest { get; set; }

        public static readonly CollectChestRewardSuccess Default = new CollectChestRewardSuccess();
    }
}
