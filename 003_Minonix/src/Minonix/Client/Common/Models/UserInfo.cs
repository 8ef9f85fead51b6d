/*
 * Holds the client's view of one player: wallet, level progress, campaign progress, owned units,
 * spells and artifacts, fragment counts, energy, tutorials and assorted reward messages. Server
 * rewards enter through UpdateReward or ApplyReward, which credit XP and energy and pass the rest
 * on to UpdateUnits, UpdateSpells, AddArtifacts, the champions collection and the wallet. Each
 * unit, spell or artifact entry in a reward either adds fragments toward a card or, when it
 * carries no fragment count, delivers the whole card and clears its fragments. Feature-unlock
 * flags are worked out on each read by comparing completed campaign missions and tutorial groups
 * with values from the settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Tutorials;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Common.Models.Progress;
using Minonix.Client.Common.Models.Stats;
using Minonix.Client.Core;
using Minonix.Client.Notifications.NewsNotification;
using Minonix.Client.Statistics.Signals;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Protocol.Messages;
using Motor.Shared;
using LevelInfo = Minonix.Client.Common.Models.Progress.LevelInfo;
using UserStatsInfo = Minonix.Client.Common.Models.Stats.UserStatsInfo;

namespace Minonix.Client.Common.Models
{
    public class UserInfo
    {
        /// <summary>
        /// The fragment dictionaries are not created here, so they must be assigned before
        /// UpdateUnits, UpdateSpells or the list overload of AddArtifacts runs.
        /// </summary>
        public UserInfo(IApp app, ISettings settings, SendStatisticEventSignal sendStatisticEventSignal)
        {
            _app = app;
            _settings = settings;

            Wallet = new Wallet();
            Name = new Changeble<string>();
            Energy = new Changeble<int>();
            MaxEnergy = new Changeble<int>();
            Units = new Dictionary<ObjectId, GameUnit>();
            Spells = new Dictionary<ObjectId, GameSpell>();
            Artifacts = new Dictionary<int, int>();
            CompletedTutorials = new HashSet<TutorialGroup>();
            SpellEvolvePrices = new Dictionary<ObjectId, int>();
            UnitUpgradeData = new Dictionary<ObjectId, GetUnitUpgradeInfoSuccess>();
            UnitEvolveData = new Dictionary<ObjectId, GetUnitUpgradeInfoSuccess>();
            Progress = new UserProgress(0, new LevelInfo());
            // Campaign progress is built from the settings passed in, and the statistics signal is
            // handed on to it rather than stored here.
            CampaignProgress = new CampaignProgress(_settings, _settings.CampaignSettings, sendStatisticEventSignal);
            StatsInfo = new UserStatsInfo();
            UserChampions = new UserChampions(_app);
            ClanBossRewardInfo = new List<ClanBossRewardInfo>();
        }

        private readonly IApp _app;
        private readonly ISettings _settings;

        public IWallet Wallet { get; set; }

        public IUserProgress Progress { get; set; }

        public ICampaignProgress CampaignProgress { get; set; }

        public UserChampions UserChampions { get; set; }

        public UserStatsInfo StatsInfo { get; set; }
        public Dictionary<ObjectId, GameUnit> Units { get; private set; }
        public Dictionary<ObjectId, GameSpell> Spells { get; private set; }
        public Dictionary<int, int> Artifacts { get; set; }
        public Dictionary<int, int> ArtifactFragments { get; set; }
        public Dictionary<int, int> UnitFragments { get; set; }
        public Dictionary<int, int> SpellFragments { get; set; }
        public Dictionary<int, int> ChampionFragments { get; set; }
        public Changeble<string> Name { get; private set; }
        public Changeble<int> Energy { get; private set; }
        public Changeble<int> MaxEnergy { get; private set; }
        public HashSet<TutorialGroup> CompletedTutorials { get; private set; }
        public HeroesChest CurrentChest { get; set; }

        public Dictionary<ObjectId, int> SpellEvolvePrices { get; set; }
        public Dictionary<ObjectId, GetUnitUpgradeInfoSuccess> UnitUpgradeData { get; set; }
        public Dictionary<ObjectId, GetUnitUpgradeInfoSuccess> UnitEvolveData { get; set; }

        public DeckSlotsOpenInfo DeckSlotsOpenInfo { get; set; }

        /// <summary>
        /// The base tutorial counts as done once the EnterToFirstBattle group is complete.
        /// </summary>
        public bool BaseTutorialCompleted
        {
            get { return IsTutorialComplete(TutorialGroup.EnterToFirstBattle); }
        }

        public bool AllTutorialCompleted
        {
            get
            {
                // Every value of the TutorialGroup enum must be in CompletedTutorials; a single
                // missing group makes this false.
                var allTutorials = Enum.GetValues(typeof(TutorialGroup)).Cast<TutorialGroup>();

                foreach (var tutorial in allTutorials)
                {
                    if (!CompletedTutorials.Contains(tutorial))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public bool IsMaxEnergy
        {
            // True at or above the cap, for example 30 of 30 or 32 of 30 energy.
            get { return MaxEnergy.Value <= Energy.Value; }
        }

        public bool IsCanLoginToSocial
        {
            // The comparison is strictly greater than, so with a threshold of 3 the fourth
            // completed mission unlocks social login.
            get { return CampaignProgress.CompletedMissionIds.Count > _settings.TutorialSettings.MissionCountForSocialLoginTutorial; }
        }

        public bool ShowObeliskTutorial
        {
            get
            {
                // Uses the same strict comparison as IsCanLoginToSocial, against the obelisk
                // threshold.
                return CampaignProgress.CompletedMissionIds.Count >
                       _settings.TutorialSettings.MissionCountForObeliskTutorial;
            }
        }

        /// <summary> True if pvp is unlocked. </summary>
        public bool IsCanStartPvp
        {
            // Unlocks once the configured mission id is among the completed mission ids, however
            // many other missions are done.
            get { return CampaignProgress.CompletedMissionIds.ContainsKey(_settings.PvpSettings.OpenAfterMission); }
        }

        /// <summary> True if clan is unlocked. </summary>
        public bool IsCanUseClan
        {
            // Clan access follows the same rule as PvP, keyed on the clan settings' mission id.
            get { return CampaignProgress.CompletedMissionIds.ContainsKey(_settings.ClanSettings.OpensAfterMission); }
        }

        public bool IsCanStartEvolveTutorial
        {
            get
            {
                // The evolve tutorial needs the replay tutorial done, itself not yet done, and an
                // evolve tutorial configured in settings.
                return !IsTutorialComplete(TutorialGroup.EvolveUnit) && IsTutorialComplete(TutorialGroup.ReplayMission)
                    && _settings.TutorialSettings.EvolveUnit != null;
            }
        }

        public bool IsCanStartReplayTutorial
        {
            get
            {
                // Applies only after a campaign battle that was neither a tutorial nor a special
                // mission, once the configured replay mission is completed, and when the last
                // battle result is recorded as a loss; a null result counts as no.
                var campaignBattleSettings = _app.BattleSettings as CampaignBattleSettings;
                return campaignBattleSettings != null &&
                    !campaignBattleSettings.IsTutorial && !campaignBattleSettings.CurrentMission.IsSpecial &&
                    CampaignProgress.CompletedMissionIds.ContainsKey(_settings.MissionIdForReplayMissionTutorial) &&
                    LastBattleResult.HasValue && LastBattleResult.Value==false;
            }
        }

        public bool WorldBossOpened
        {
            get
            {
                // Without world boss info from the app, the boss is treated as closed rather than
                // reading its settings.
                if (_app.WorldBossInfo == null)
                {
                    return false;
                }

                // Opens once the mission named in the boss settings is among the completed
                // missions.
                return CampaignProgress.CompletedMissionIds.ContainsKey(_app.WorldBossInfo.BossSettings.AppearsAfterMission);
            }
        }

        public bool TutorialComplete { get; set; }

        public bool IsTutorialComplete(TutorialGroup tutorial)
        {
            return CompletedTutorials.Contains(tutorial);
        }

        /// <summary>
        /// A null list does nothing. For each result, positive dust is credited first. A result
        /// with a Fragments value adds to the count for the spell's BaseId, so 3 held plus 4
        /// received gives 7. A result without fragments builds a full GameSpell, passes it to
        /// AddSpell and drops any fragment entry for that BaseId.
        /// </summary>
        public void UpdateSpells(List<SpellAddedResult> spellResults)
        {
            if (spellResults == null)
            {
                return;
            }

            foreach (var spellResult in spellResults)
            {
                var dust = spellResult.Dust;
                if (dust > 0)
                {
                    Wallet.AddCurrency(CurrencyType.Dust, dust);
                }

                if (spellResult.Fragments != null)
                {
                    if (SpellFragments.ContainsKey(spellResult.Spell.BaseId))
                    {
                        SpellFragments[spellResult.Spell.BaseId] += spellResult.Fragments ?? 0;
                    }
                    else
                    {
                        SpellFragments.Add(spellResult.Spell.BaseId, spellResult.Fragments ?? 0);
                    }
                }
                else
                {
                    var gameSpell = _app.GameFactory.CreateGameSpell(spellResult.Spell);
                    AddSpell(gameSpell);
                    // Removing a key that is not present has no effect, so this runs whether or
                    // not fragments were held.
                    SpellFragments.Remove(spellResult.Spell.BaseId);
                }
            }
        }

        /// <summary>
        /// Follows the same flow as UpdateSpells for units: dust is credited, fragments are summed
        /// per unit BaseId, or a full GameUnit is created with a null second argument and handed to
        /// AddUnit.
        /// </summary>
        public void UpdateUnits(List<UnitAddedResult> unitResults)
        {
            if (unitResults == null)
            {
                return;
            }

            foreach (var unitResult in unitResults)
            {
                var dust = unitResult.Dust;
                if (dust > 0)
                {
                    Wallet.AddCurrency(CurrencyType.Dust, dust);
                }

                if (unitResult.Fragments != null)
                {
                    if (UnitFragments.ContainsKey(unitResult.Unit.BaseId))
                    {
                        UnitFragments[unitResult.Unit.BaseId] += unitResult.Fragments ?? 0;
                    }
                    else
                    {
                        UnitFragments.Add(unitResult.Unit.BaseId, unitResult.Fragments ?? 0);
                    }
                }
                else
                {
                    var gameUnit = _app.GameFactory.CreateGameUnit(unitResult.Unit, null);
                    AddUnit(gameUnit);
                    UnitFragments.Remove(unitResult.Unit.BaseId);
                }
            }
        }

        /// <summary>
        /// Adds to an existing count or starts a new entry, so a negative count lowers the stored
        /// total.
        /// </summary>
        public void AddArtifact(int artifactId, int count)
        {
            if (Artifacts.ContainsKey(artifactId))
            {
                Artifacts[artifactId] += count;
            }
            else
            {
                Artifacts.Add(artifactId, count);
            }
        }

        public void AddArtifacts(Dictionary<int, int> artifact)
        {
            if(artifact==null)
                return;
            foreach (var art in artifact)
            {
                // A non-positive count is only logged and is still applied, so -2 lowers the
                // stored count by 2.
                if (art.Value <= 0)
                {
                    LogService.Warning(this, Minonix.Core.Logger.LogType.Data, "Artifact count <= {0}", art.Value);
                }
                AddArtifact(art.Key, art.Value);
            }
        }

        /// <summary>
        /// Artifact results follow the fragment-or-whole rule: when Fragments is set, that amount
        /// goes to ArtifactFragments under the artifact id; otherwise Amount is added to Artifacts
        /// and the fragment entry is cleared. The Amount warning also fires for fragment entries,
        /// where Amount is not used.
        /// </summary>
        public void AddArtifacts(List<ArtifactAddedResult> artifact)
        {
            if (artifact == null)
                return;
            foreach (var art in artifact)
            {
                var curArt = art;
                if (curArt.Amount <= 0)
                {
                    LogService.Warning(this, Minonix.Core.Logger.LogType.Data, "Artifact count <= {0}", curArt.Amount);
                }

                if (art.Fragments != null)
                {
                    if (ArtifactFragments.ContainsKey(art.Id))
                    {
                        ArtifactFragments[art.Id] += art.Fragments ?? 0;
                    }
                    else
                    {
                        ArtifactFragments.Add(art.Id, art.Fragments ?? 0);
                    }
                }
                else
                {
                    AddArtifact(curArt.Id, curArt.Amount);
                    ArtifactFragments.Remove(art.Id);
                }
            }
        }

        /// <summary>
        /// Keeps the stronger copy of a unit with the same Id: a higher evolve index wins, and at
        /// an equal evolve index a higher level wins. For example, against a held unit at evolve 1
        /// level 10, a new one at evolve 1 level 12 is Replaced and one at evolve 0 level 30 is
        /// Skipped. Added and Replaced both record the card with NewCardsPublisher; Skipped does
        /// not.
        /// </summary>
        public AddCardResult AddUnit(GameUnit newUnit)
        {
            ObjectId newUnitId = newUnit.Id;
            GameUnit curUnit;

            if (Units.TryGetValue(newUnitId, out curUnit))
            {
                int newEvolveIndex = newUnit.EvolveIndex;
                int curEvolveIndex = curUnit.EvolveIndex;

                int newLevel = newUnit.Level;
                int curLevel = curUnit.Level;

                if (newEvolveIndex > curEvolveIndex || (newEvolveIndex == curEvolveIndex && newLevel > curLevel))
                {
                    NewCardsPublisher.Instance.SaveToCacheNewCard(newUnit.Identifier.ToString(), SubscriberType.GuardiansType);
                    Units[newUnitId] = newUnit;
                    LogService.Log(this, Minonix.Core.Logger.LogType.Data, "Unit {0} replaced by new.", newUnit.Name);
                    return AddCardResult.Replaced;
                }
                else
                {
                    LogService.Log(this, Minonix.Core.Logger.LogType.Data, "New unit {0} skipped.", newUnit.Name);
                    return AddCardResult.Skipped;
                }
            }
            else
            {
                NewCardsPublisher.Instance.SaveToCacheNewCard(newUnit.Identifier.ToString(), SubscriberType.GuardiansType);

                // This point is reached only after TryGetValue failed, so Add cannot meet a
                // duplicate key here.
                Units.Add(newUnitId, newUnit);
                LogService.Log(this, Minonix.Core.Logger.LogType.Data, "Added unit {0}.", newUnit.Name);
                return AddCardResult.Added;
            }
        }

        /// <summary>
        /// Spells compare only the evolve index, so a new copy at the same evolve index is Skipped
        /// whatever its other values.
        /// </summary>
        public AddCardResult AddSpell(GameSpell newSpell)
        {
            ObjectId newSpellId = newSpell.Id;
            GameSpell curSpell;

            if (Spells.TryGetValue(newSpellId, out curSpell))
            {
                int newEvolveIndex = newSpell.EvolveIndex;
                int curEvolveIndex = curSpell.EvolveIndex;

                if (newEvolveIndex > curEvolveIndex)
                {
                    NewCardsPublisher.Instance.SaveToCacheNewCard(newSpell.Identifier, SubscriberType.SpellsType);
                    Spells[newSpellId] = newSpell;
                    LogService.Log(this, Minonix.Core.Logger.LogType.Data, "Spell {0} replaced by new.", 
                        newSpell.Name);
                    return AddCardResult.Replaced;
                }
                else
                {
                    LogService.Log(this, Minonix.Core.Logger.LogType.Data, "UserInfo.AddSpell() New spell {0} skipped.", newSpell.Name);

                    return AddCardResult.Skipped;
                }
            }
            else
            {
                NewCardsPublisher.Instance.SaveToCacheNewCard(newSpell.Identifier, SubscriberType.SpellsType);

                Spells.Add(newSpellId, newSpell);
                LogService.Log(this, Minonix.Core.Logger.LogType.Data, "UserInfo.AddSpell() Added spell {0}.", newSpell.Name);

                return AddCardResult.Added;
            }
        }

        /// <summary>
        /// Returns the unit at a zero-based position in the dictionary's enumeration order, or null
        /// when the position is negative or past the end; each call walks from the start.
        /// </summary>
        public GameUnit GetUnit(int position)
        {
            int i = 0;
            foreach (var gameUnit in Units.Values)
            {
                if (i == position)
                {
                    return gameUnit;
                }

                i++;
            }

            return null;
        }

        /// <summary>
        /// Scans owned units in order and returns the first whose BaseId matches, or null if none
        /// does.
        /// </summary>
        public GameUnit GetUserUnit(int baseId)
        {
            foreach (var gameUnit in Units.Values)
            {
                if (gameUnit.BaseId == baseId)
                {
                    return gameUnit;
                }
            }

            return null;
        }

        /// <summary>
        /// An artifact that was never received reads as 0.
        /// </summary>
        public int GetArtifactsCount(int artifactId)
        {
            int count;

            if (Artifacts.TryGetValue(artifactId, out count))
            {
                return count;
            }

            return 0;
        }

        /// <summary>
        /// Credits a reward piece by piece and skips each missing part; currency amounts count only
        /// when positive, and negative ones are left to ApplyReward.
        /// </summary>
        public void UpdateReward(UserReward reward)
        {
            if(reward==null)
                return;

            Progress.Xp += reward.Xp ?? 0;

            if (reward.Energy.HasValue)
            {
                // Energy is set to its current value plus the reward; nothing here compares it
                // with MaxEnergy.
                Energy.Change(Energy.Value + reward.Energy.Value);
            }

            if (reward.Units != null)
            {
                UpdateUnits(reward.Units);
            }

            if (reward.Spells != null)
            {
                UpdateSpells(reward.Spells);
            }

            if (reward.Artifacts != null)
            {
                AddArtifacts(reward.Artifacts);
            }

            if (reward.Champions != null)
            {
                UserChampions.UpdateChampions(reward.Champions);
            }

            if (reward.Gems != null && reward.Gems > 0)
            {
                Wallet.AddCurrency(CurrencyType.Gems, (int)reward.Gems);
            }
            if (reward.Dust != null && reward.Dust > 0)
            {
                Wallet.AddCurrency(CurrencyType.Dust, (int)reward.Dust);
            }
            if (reward.Coins != null && reward.Coins > 0)
            {
                Wallet.AddCurrency(CurrencyType.Coins, (int)reward.Coins);
            }
        }

        /// <summary>
        /// Like UpdateReward, but a negative currency amount is applied too: it is a price paid
        /// (a reward carrying Gems = -50 takes 50 gems off the wallet).
        /// </summary>
        public void ApplyReward(UserReward reward)
        {
            // UpdateReward already returns on null and credits the positive amounts, so this
            // second pass adds only the negative ones; a null amount compares false and is
            // skipped.
            UpdateReward(reward);
            if (reward == null)
                return;

            if (reward.Gems < 0)
                Wallet.AddCurrency(CurrencyType.Gems, (int)reward.Gems);
            if (reward.Dust < 0)
                Wallet.AddCurrency(CurrencyType.Dust, (int)reward.Dust);
            if (reward.Coins < 0)
                Wallet.AddCurrency(CurrencyType.Coins, (int)reward.Coins);
        }

        public GameUnit UnitForEvolve { get; set; }

        public Motor.Protocol.Messages.UserChampion NewUserChampion { get; set; }

        public Motor.Protocol.Messages.UserDailyReward UserDailyReward { get; set; }

        public Motor.Protocol.Messages.UserReward QuestReward { get; set; }

        public Motor.Protocol.Messages.WorldBossRewardInfo WorldBossReward { get; set; }

        public List<ClanBossRewardInfo> ClanBossRewardInfo { get; set; }

        public bool FeedbackReceived { get; set; }

        public TimeSpan TimeSpentInGame { get; set; }

        /// <summary>
        /// Null means no battle result is recorded; IsCanStartReplayTutorial needs it to be false.
        /// </summary>
        public bool? LastBattleResult { get; set; }

        public Motor.Protocol.Statistics.ClanMemberInfo ClanMemberInfo { get; set; }

        public List<LevelupRewardInfo> LevelupRewards { get; set; }
    }
}
