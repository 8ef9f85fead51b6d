/*
 * Registers the client's developer-console commands with ConsoleCommandsDatabase, one group per
 * call, picked by the CommandsEnum value passed in. The Standart group registers ShowViewCommand
 * entries, each pairing a view name with a sample data object that is built right away from fixed
 * numbers or from App.Instance settings and user info. The Custom group registers ActionCommand
 * lambdas and dedicated command classes; the lambdas edit PlayerPrefs, the current chest or the
 * pvp league info, then navigate to the pvp screen or write to the Unity log. The Custom2 group
 * registers sixty TestSpellCommand entries whose names come from four numbered loops. Standart
 * needs the game settings and the user's data loaded before it runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Braredex.Console.Commands;

using Minonix.Client.Common.Models;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Client.Core.Singleton;
using Minonix.Client.Gui.Services;
using Minonix.Client.Gui.Views.New.GuardianDetails.Domain;
using Minonix.Client.Gui.Views.Popup;
using Minonix.Client.Gui.Views.Screens.Clans.Popup.BossWin;
using Minonix.Client.Gui.Views.Screens.Pvp;
using Minonix.Client.Gui.Views.Popup.AskNamePopup;
using Minonix.Client.Gui.Views.Popup.BattleEndPopup;
using Minonix.Client.Gui.Views.Popup.BuySlot;
using Minonix.Client.Gui.Views.Popup.EnterPromoCodePopup;
using Minonix.Client.Gui.Views.Popup.Facebook;
using Minonix.Client.Gui.Views.Popup.InviteFriends;
using Minonix.Client.Gui.Views.Popup.LevelUp;
using Minonix.Client.Gui.Views.Popup.MailBox;
using Minonix.Client.Gui.Views.Popup.NoConnectionPopup;
using Minonix.Client.Gui.Views.Popup.NotEnoughResources;
using Minonix.Client.Gui.Views.Popup.OutOfResources;
using Minonix.Client.Gui.Views.Popup.PopupVO;
using Minonix.Client.Gui.Views.Popup.PvpRevenge;
using Minonix.Client.Gui.Views.Popup.SpecialOfferPopup;
using Minonix.Client.Gui.Views.Popup.UiLoadingError;
using Minonix.Client.Gui.Views.WorldBoss.Popups.BossWin;
using Minonix.Client.Gui.Views.WorldBoss.Popups.BossRewardsResult;
using Minonix.Client.Network;
using Minonix.Client.Notifications;

using Motor.Protocol.Messages;
using static Motor.Protocol.Messages.Bye;
using Motor.Shared;
using Motor.Client.Network.Event;

using UnityEngine;

using PvpInfo = Motor.Protocol.Messages.PvpInfo;
using UserChampion = Motor.Protocol.Messages.UserChampion;

// ReSharper disable FormatStringProblem
namespace Braredex.Console
{
    /// <summary>
    /// Static class with no fields, so nothing is kept between calls. Every command ends up in
    /// ConsoleCommandsDatabase, and RegisterCommands is the only public entry point.
    /// </summary>
    public static class ConsoleCommands
    {
        /// <summary>
        /// Each AddCommand call receives typeEnum as well as the command, so every command is filed
        /// under the group that was asked for. Calling again with the same value calls AddCommand
        /// again with newly built objects. What happens to duplicates is left to the database.
        /// </summary>
        public static void RegisterCommands(CommandsEnum typeEnum)
        {
            // Only Standart, Custom and Custom2 have cases. There is no default branch, so any
            // other enum value registers nothing and returns quietly.
            switch (typeEnum)
            {
				// Every data object in this group is built here, at registration time, not when
				// the command runs. So the values read from App.Instance are the ones present when
				// RegisterCommands is called. Any First(), Last() or [0] below throws if its
				// collection is empty, and that exception stops the rest of the group from being
				// registered.
				case CommandsEnum.Standart:

				    // First() takes whichever entry BaseArtifacts lists first and passes its key
				    // with the value 1 to CreateGameArtifact. An empty BaseArtifacts makes First()
				    // throw InvalidOperationException before any command in this group is added.
				    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("ArtifactCardDetailsPopup", 
				                                                           new ArtifactDetailsData
				                                                           {
				                                                               ArtifactCard = App.Instance.GameFactory.
				                                                                   CreateGameArtifact(App.Instance.Settings.BaseArtifacts.First().Key,1)
				                                                           }), typeEnum);

					// The AskNameVo is created with no properties set, so the view gets the type's
					// default values.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("AskNamePopup",
					                                       new AskNameVo{}), typeEnum);
					
					// Sample revenge prompt: the time span is thirty seconds and the opponent name
					// is the literal "Test".
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("AskRevengePopup",
					                                       new AskRevengeVo
					                                       {
						                                       TimeSpan = TimeSpan.FromSeconds(30),
						                                       OpponentName = "Test"
					                                       }), typeEnum);
                    
					// Passes a default-constructed NotEnoughEnergyData.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("NotEnoughEnergyPopup", 
					                                       new NotEnoughEnergyData()), typeEnum);

                    // This entry and the next use the same view name and differ only in the second
                    // BadRatingPopupVo argument. Each has its own third argument, which is what
                    // tells the two registrations apart.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("BadRatingPopup", new BadRatingPopupVo(0, false), "BadRatingPopup LastTry false"), typeEnum);
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("BadRatingPopup", new BadRatingPopupVo(0, true), "BadRatingPopup LastTry true"), typeEnum);

                    // The single damage entry uses the key of the first unit in
                    // App.Instance.UserInfo.Units, so the user must own at least one unit when
                    // this runs. The entry records 90 of the 100 total damage, and the reward is
                    // 10 coins and 1 gem.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("BossWinPopup", new BossWinPopupData
								{
									TotalDamage = 100,
									Damages = new List<BossRewardsResultDamage>{
										new BossRewardsResultDamage(App.Instance.UserInfo.Units.First().Key, 90, false)
									},
									Reward = new UserReward
									{
										Coins = 10,
										Gems = 1,
									}
								}), typeEnum);
								
					// The only value set on the data is a slot cost of 77.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("BuySlotPopup", 
					                                                       new BuySlotVo 
					                                                       {
						                                                       SlotCost = 77
					                                                       }), typeEnum);

					// The reason comes from ByeReason, which is brought in by the static using of
					// Bye, so the enum is written without a prefix.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("ByePopup",
					                                                       new ByePopupVo(ByeReason.Timeout)), typeEnum);

                    // Bosses[0] indexes the first configured clan boss, so ClanBossSettings.Bosses
                    // must hold at least one entry. The reward marks IsClanBoss true, records 121
                    // total damage and 22 gems, and adds one new unit and one new spell.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("ClanBossWinPopup",
                                                                           new ClanBossWinPopupData
                                                                           {
                                                                               BattleReward = new BattleReward
                                                                               {
                                                                                   IsClanBoss = true,
                                                                                   TotalDamage = 121,
                                                                                   Champion = new ClanGameChampion(App.Instance.Settings.ClanBossSettings.Bosses[0], 0),
                                                                                   Gems = 22,
                                                                                   NewUnits = new List<UnitAddedResult> 
                                                                                   {
                                                                                       new UnitAddedResult
                                                                                       { 
                                                                                           // A new unit with base id 122 at evolve 1 and level
                                                                                           // 1. The same id and levels appear again in the
                                                                                           // battle-win and chest samples further down.
                                                                                           Unit = new UserUnit
                                                                                           {
                                                                                               BaseId =122,
                                                                                               Evolve = 1,
                                                                                               Level = 1,
                                                                                           },

                                                                                       },
                                                                                   },
                                                                                   NewSpells = new List<SpellAddedResult>
                                                                                   { 
                                                                                       new SpellAddedResult
                                                                                       { 
                                                                                           // A new spell with base id 47 at evolve 1, paired
                                                                                           // with 100 dust on the same result. The PvE win
                                                                                           // sample pairs the same spell with fragments
                                                                                           // instead.
                                                                                           Spell = new UserSpell
                                                                                           {
                                                                                               BaseId =47,
                                                                                               Evolve = 1,
                                                                                           },
                                                                                           Dust = 100,
                                                                                       },
                                                                                   }
                                                                               },
                                                                           }), typeEnum);
					
					// Reuses ByePopupVo with a null reason under a different view name.
					// LayerMask.NameToLayer returns the index of the layer named "UI", or -1 if
					// the project defines no layer with that name.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("ConnectionRejectedPopup",
					                                                       new ByePopupVo(null)
					                                                       {
						                                                       Layer = LayerMask.NameToLayer("UI")
					                                                       }), typeEnum);

					// No data object is given here, so the ShowViewCommand constructor is called
					// with the view name alone. The same form is used for
					// DefeatClanBossRewardPopup and SendGiftPopup.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("DailyRewardPopup"), typeEnum);
                    
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("DefeatClanBossRewardPopup"), typeEnum);
					
					// Passes a freshly constructed EnterPromoCodeVo with no properties set.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("EnterPromoCodePopup",
					                                                       new EnterPromoCodeVo()), typeEnum);

					// All three identifiers are set to ObjectId.Empty.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("FacebookOverridePopup",
					                                                       new FacebookOverrideData
					                                                       {
						                                                       AccountId = ObjectId.Empty,
						                                                       CharacterId = ObjectId.Empty,
						                                                       PrivateKey = ObjectId.Empty
					                                                       }), typeEnum);

					// Takes the value of the first entry in BaseUnits, not its key as the artifact
					// popup does. That base unit object is handed to CreateGameUnit, and BaseUnits
					// must not be empty.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("GuardianCardDetailsPopup",
					                                                       new GuardianDetailsData
					                                                       {
						                                                       GameUnit = App.Instance.GameFactory.
						                                                           CreateGameUnit(App.Instance.Settings.BaseUnits.First().Value)
					                                                       }), typeEnum);
                    
					// The initializer braces are empty, so every property keeps its default value.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("InviteFriendsPopup",
					                                                       new InviteFriendsVO
					                                                       {
					                                                       }), typeEnum);

					// The level-up reward combines one deck slot, 100 extra HP, two energy slots,
					// 5 coins and 5 gems, so all of these fields appear together in one sample.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("LevelUpPopup",
					                                                       new LevelUpVo
					                                                       {
						                                                       LevelupRewardInfo = new LevelupRewardInfo
						                                                       {
							                                                       UnitsDeckSize = 1,
							                                                       AdditionalStats = new UserStatsInfo {HP = 100},
							                                                       EnergySlots = 2,
							                                                       Coins = 5,
							                                                       Gems = 5
						                                                       }
					                                                       }), typeEnum);
                    
					// The coins, champion XP and energy are drawn from BattleRandom.Instance once,
					// while this method runs. Running the console command several times shows the
					// same numbers until RegisterCommands builds a new object.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("LooseBattlePopup",
					                                                       new BattleEndPopupVo()
					                                                       {
						                                                       BattleEndContentType = BattleEndContentType.PveLoose,
														                       BattleReward = new BattleReward
						                                                       {
							                                                       Coins = BattleRandom.Instance.Next(100, 1000),
							                                                       ChampionXP = BattleRandom.Instance.Next(100, 1000),
							                                                       Energy = BattleRandom.Instance.Next(1, 10),
							                                                       IsWon = false
						                                                       },
					                                                       }, "LooseBattlePopup Pve"), typeEnum);
					
                    // Same view as the PvE loss, but with the PvpLoose content type and a PvpInfo
                    // block with score and top score both 220. CanGetChest is false and
                    // WinsForChest is 0. Its random values are drawn separately from the entry
                    // above.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("LooseBattlePopup",
                                                                           new BattleEndPopupVo()
                                                                           {
                                                                               BattleEndContentType = BattleEndContentType.PvpLoose,
                                                                               BattleReward = new BattleReward
                                                                               {
                                                                                   Coins = BattleRandom.Instance.Next(100, 1000),
                                                                                   ChampionXP = BattleRandom.Instance.Next(100, 1000),
                                                                                   Energy = BattleRandom.Instance.Next(1, 10),
                                                                                   PvpInfo = new PvpInfo
                                                                                   {
                                                                                       CanGetChest = false,
                                                                                       Score = 220,
                                                                                       TopScore = 220,
                                                                                       WinsForChest = 0,
                                                                                   },
                                                                                   IsWon = false
                                                                               },
                                                                           }, "LooseBattlePopup Pvp"), typeEnum);

					
					// Passes a default MailBoxPopupVo.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("MailBoxPopup",
					                                                       new MailBoxPopupVo()), typeEnum);
									
					// Shows the info popup with its type set to InfoPopupStatics.MaxEnergy.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("InfoPopup",
					                                                       new InfoVO
					                                                       {
						                                                       Type = InfoPopupStatics.MaxEnergy
					                                                       }), typeEnum);

					
					// This entry has no third argument, unlike the three NotEnoughResourcesPopup
					// entries below. Its only explicit setting is GameChampion = null; Type keeps
					// its default value.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("NotEnoughResourcesPopup",
					                                                       new NotEnoughResourcesVO
					                                                       {
                                                                               GameChampion = null
					                                                       }), typeEnum);
                    
					// The constructor argument is true here and false in the next entry. The two
					// entries differ only in that flag and in their labels "Required" and
					// "Recommended". Both set the layer to the one named "UI".
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("NewVersionPopup",
                                                                           new NewVersionPopupVO(true)
					                                                       {
						                                                       Layer = LayerMask.NameToLayer("UI")
					                                                       }, "New Version - Required"), typeEnum);
					
					// Same as the entry above, except the constructor flag is false and the label
					// reads "Recommended".
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("NewVersionPopup",
                                                                           new NewVersionPopupVO(false)
                                                                           {
                                                                               Layer = LayerMask.NameToLayer("UI")
                                                                           }, "New Version - Recommended"), typeEnum);
					
					// This entry and the next two each set one NotEnoughResourcesType value
					// (Coins, Gems, Guardians) and carry a label that names it.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("NotEnoughResourcesPopup",
																		   new NotEnoughResourcesVO
																		   {
                                                                               Type = NotEnoughResourcesType.Coins
																		   }, "NOT_ENOUGH_RESOURCES Coins"), typeEnum);
					
					// Gems variant of the not-enough-resources sample.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("NotEnoughResourcesPopup",
                                                                           new NotEnoughResourcesVO
                                                                           {
                                                                               Type = NotEnoughResourcesType.Gems
                                                                           }, "NOT_ENOUGH_RESOURCES Gems"), typeEnum);
					
					// Guardians variant of the not-enough-resources sample.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("NotEnoughResourcesPopup",
                                                                           new NotEnoughResourcesVO
                                                                           {
                                                                               Type = NotEnoughResourcesType.Guardians
                                                                           }, "NOT_ENOUGH_RESOURCES Guardians"), typeEnum);
					
					// This entry and the next three all show the same amount, 10L as a long. They
					// differ only in OutOfResourcesType (Artifacts, Coins, Dust, Gems) and in the
					// label that names it.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("OutOfResourcesPopup",
																		   new OutOfResourcesVO
																		   {
                                                                               OutOfResourcesType = OutOfResourcesType.Artifacts,
                                                                               Amount = 10L,
																		   }, "OutOfResources Artifacts"), typeEnum);
					
					// Coins variant of the out-of-resources sample, with the same amount of 10.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("OutOfResourcesPopup",
                                                                           new OutOfResourcesVO
                                                                           {
                                                                               OutOfResourcesType = OutOfResourcesType.Coins,
                                                                               Amount = 10L,
                                                                           }, "OutOfResources Coins"), typeEnum);
					
					// Dust variant of the out-of-resources sample.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("OutOfResourcesPopup",
                                                                           new OutOfResourcesVO
                                                                           {
                                                                               OutOfResourcesType = OutOfResourcesType.Dust,
                                                                               Amount = 10L,
                                                                           }, "OutOfResources Dust"), typeEnum);
					
					// Gems variant of the out-of-resources sample.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("OutOfResourcesPopup",
                                                                           new OutOfResourcesVO
                                                                           {
                                                                               OutOfResourcesType = OutOfResourcesType.Gems,
                                                                               Amount = 10L,
                                                                           }, "OutOfResources Gems"), typeEnum);
                    
                    // Passes a default PauseWindowVO.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("PauseWindow",
                                                           new PauseWindowVO()), typeEnum);

                    // This entry and the next both report 10 gems and differ only in Success.
                    // Their labels end in Success and Fail.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("PurchaseCompletePopup",
                                                           new PurchaseCompletePopupVo
                                                           {
                                                               Success = true,
                                                               GemsCount = 10
                                                           }, "PurchaseCompletePopupSuccess"), typeEnum);
                    
                    // The failed-purchase variant, with the same gem count of 10.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("PurchaseCompletePopup",
                                                           new PurchaseCompletePopupVo
                                                           {
                                                               Success = false,
                                                               GemsCount = 10
                                                           }, "PurchaseCompletePopupFail"), typeEnum);
                    
                    // The offer passed to SpecialOfferPopupVo is null.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("SpecialOfferPopup",
                                                           new SpecialOfferPopupVo(null)
                                                           ), typeEnum);

                    // Passes a new QuitBattleVO.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("QuitBattlePopup",
													       new QuitBattleVO()
													       ), typeEnum);
					
					// The QuitGamePopup view is also given a QuitBattleVO, the same data type as
					// QuitBattlePopup above.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("QuitGamePopup",
                                                           new QuitBattleVO()
                                                           ), typeEnum);
                    
					// Passes a default UiLoadingErrorVO.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("UiLoadingErrorPopup",
													       new UiLoadingErrorVO()
													       ), typeEnum);

				    // Like the BadRatingPopup pair, these two entries differ only in the boolean
				    // passed to RateUsPopupVo and in their labels.
				    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("RateUsPopup", new RateUsPopupVo(false), "RateUsPopup LastTry false"), typeEnum);
				    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("RateUsPopup", new RateUsPopupVo(true), "RateUsPopup LastTry true"), typeEnum);
                    
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("SendGiftPopup"), typeEnum);
                    
					// Last() takes the final entry of CompletedMissionIds, and .Value.Id reads the
					// id from that entry's value. The user must have completed at least one
					// mission before registration, or Last() throws. The energy cost is fixed at
					// 3.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("StartMissionPopup",
					                                                       new StartMissionVO
					                                                       {
						                                                       MissionId = App.Instance.UserInfo.CampaignProgress.CompletedMissionIds.Last().Value.Id,
						                                                       EnergyCost = 3
					                                                       }), typeEnum);

					// PvP win with a reward: score 550, three wins toward a chest, rank change 15
					// and 10 dust. It also adds two new units, base ids 122 and 123, with 5 and 50
					// fragments.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("WinBattlePopup",
                                                                           new BattleEndPopupVo()
                                                                           {
                                                                               BattleEndContentType = BattleEndContentType.PvpWin,
                                                                               BattleReward = new BattleReward {
                                                                                   PvpInfo = new PvpInfo
                                                                                   {
                                                                                       CanGetChest = true,
                                                                                       Score = 550,
                                                                                       WinsForChest = 3,
                                                                                   },
                                                                                   RewardForPvp = true,
                                                                                   PvpRankDiff = 15,
                                                                                   Dust = 10,
                                                                                   NewUnits = new List<UnitAddedResult>{
                                                                                       new UnitAddedResult{
                                                                                           // The first unit reports 5 fragments and the second
                                                                                           // reports 50.
                                                                                           Unit = new UserUnit{
                                                                                               BaseId =122,
                                                                                               Evolve = 1,
                                                                                               Level = 1,
                                                                                           },
                                                                                           Fragments = 5
                                                                                       },
                                                                                       new UnitAddedResult{
                                                                                           Unit = new UserUnit{
                                                                                               BaseId =123,
                                                                                               Evolve = 1,
                                                                                               Level = 1,
                                                                                           },
                                                                                           Fragments = 50
                                                                                       }
                                                                                   },
                                                                                   IsWon = true
                                                                               },
                                                                           }, "WinBattlePopupPvp"), typeEnum);
					
					// Special-battle win: 10 coins, 15 dust and one new unit (base id 122, 5
					// fragments). It has no PvpInfo block.
					ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("WinBattlePopup",
                                                                           new BattleEndPopupVo()
                                                                           {
                                                                               BattleEndContentType = BattleEndContentType.SpecialBattleWin,
                                                                               BattleReward = new BattleReward 
					                                                       {
						                                                       Coins = 10,
						                                                       Dust = 15,
						                                                       NewUnits = new List<UnitAddedResult>{
						                                                           new UnitAddedResult{
						                                                               // Same unit definition as in the PvP sample, but
						                                                               // only this one unit is added.
						                                                               Unit = new UserUnit{
						                                                                   BaseId =122,
						                                                                   Evolve = 1,
						                                                                   Level = 1,
						                                                               },
						                                                               Fragments = 5
						                                                           },
						                                                       },
						                                                       IsWon = true,
					                                                       }
                                                                           }, "WinBattlePopupSpecial"), typeEnum);
					
                    // Same PvpInfo values as the first PvP win, but RewardForPvp is false, and
                    // there is no dust and no new units. This entry shows the win screen without a
                    // reward section.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("WinBattlePopup",
                                                                           new BattleEndPopupVo()
                                                                           {
                                                                               BattleEndContentType = BattleEndContentType.PvpWin,
                                                                               BattleReward = new BattleReward 
                                                                               {
                                                                                   PvpInfo = new PvpInfo
                                                                                   {
                                                                                       CanGetChest = true,
                                                                                       Score = 550,
                                                                                       WinsForChest = 3,
                                                                                   },
                                                                                   RewardForPvp = false,
                                                                                   PvpRankDiff = 15,
                                                                                   IsWon = true
                                                                               },
                                                                           }, "WinBattlePopupPvpWithoutReward"), typeEnum);

                    // PvE win that fills the most reward lists of any sample: 10 coins and 15
                    // dust, plus one new champion, one new unit and one new spell.
                    ConsoleCommandsDatabase.AddCommand(new ShowViewCommand("WinBattlePopup",
                                                                           new BattleEndPopupVo()
                                                                           {
                                                                               BattleEndContentType = BattleEndContentType.PveWin,
                                                                               BattleReward = new BattleReward 
					                                                       {
						                                                       Coins = 10,
						                                                       Dust = 15,
				                                                               NewChampions = new List<ChampionAddedResult>{
				                                                                    new ChampionAddedResult
				                                                                    {
			                                                                            // Only BaseId 144 is set on the champion; its other
			                                                                            // fields keep their defaults.
			                                                                            Champion = new UserChampion{
			                                                                                BaseId = 144,
			                                                                            },
				                                                                    },
						                                                       },
						                                                       NewUnits = new List<UnitAddedResult>{
						                                                           new UnitAddedResult{
						                                                               // Unit base id 122 at evolve 1 and level 1, granted
						                                                               // as 5 fragments.
						                                                               Unit = new UserUnit{
						                                                                   BaseId =122,
						                                                                   Evolve = 1,
						                                                                   Level = 1,
						                                                               },
						                                                               Fragments = 5
						                                                           },
						                                                       },	
											                                    NewSpells = new List<SpellAddedResult>{
										                                                new SpellAddedResult{
										                                                    // Spell base id 47 at evolve 1, granted as 32
										                                                    // fragments rather than the dust used in the
										                                                    // clan-boss sample.
										                                                    Spell = new UserSpell{
										                                                        BaseId = 47,
										                                                        Evolve = 1,
										                                                    },
										                                                    Fragments = 32
										                                                },
											                                       },					
                                                                                   IsWon = true
                                                                               },
                                                                           }, "WinBattlePopupPve"), typeEnum);
                    
                    // Ends the Standart group, so none of the Custom or Custom2 commands are added
                    // in the same call.
                    break;
                    
				// Most entries here hand ActionCommand a name and a lambda. The lambdas are not
				// invoked in this method, so any App.Instance state they read is read when the
				// command runs, not at registration.
				case CommandsEnum.Custom:

					// The tutorial-completion behaviour lives entirely in CompleteTutorialCommand.
					ConsoleCommandsDatabase.AddCommand(new CompleteTutorialCommand(), typeEnum);

					// Deletes one PlayerPrefs key for each member of
					// NewsNotification.SubscriberType.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("ClearNewsCache",
														   () =>
														   {
														       // Enum.GetValues lists every defined value, and
														       // ToString turns each into its member name, which is
														       // used as the PlayerPrefs key. A key that does not
														       // exist is simply skipped by DeleteKey, so running
														       // the command twice is harmless.
														       foreach (NewsNotification.SubscriberType type in Enum.GetValues(typeof(NewsNotification.SubscriberType)).Cast<NewsNotification.SubscriberType>())
														           PlayerPrefs.DeleteKey(type.ToString());
													       }), typeEnum);

					// Drives the chat client's close path by hand, without any network event.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("DropChatConnection",
														   () =>
														   {
														       // OnSessionClosed is called directly on the chat
														       // singleton with a null sender and an empty
														       // SessionClosedEvent, so no real session has to end
														       // for it to run.
														       Network.Chat.ChatClient.Instance.OnSessionClosed(null, new SessionClosedEvent{});
													       }), typeEnum);
					
					// Nothing is cleaned now: this only leaves flags in PlayerPrefs and reports
					// that cleaning happens on the next start.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("PlanCleanCache",
					                                       () =>
					                                       {
						                                       // Removes the "NewCards" entry right away.
						                                       PlayerPrefs.DeleteKey("NewCards");
						                                       // Sets the "CleanCache" flag to 1. The log line
						                                       // below says the cleaning runs when the application
						                                       // next starts.
						                                       PlayerPrefs.SetInt("CleanCache", 1);
						                                       // Save writes the preferences to disk at once, so
						                                       // the flag is kept even if the app is then closed
						                                       // without a normal shutdown.
						                                       PlayerPrefs.Save();
						                                       // Reports through Debug.Log that the cleaning is
						                                       // deferred to the next application start.
						                                       Debug.Log("Cache cleaning will be executed the next time the application starts.");
					                                       }), typeEnum);
						
					// Marks the user's current chest as a test chest with a fixed reward: one
					// unit, one spell and one artifact entry.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("Test Map Chest", () =>
					{
						// Only creates a chest when none exists. The new chest gets TimeToOpen set
						// to TimeSpan.MinValue, and false is passed as its second constructor
						// argument. If a chest already exists it is kept, and only its test fields
						// below are changed.
						if(App.Instance.UserInfo.CurrentChest == null) App.Instance.UserInfo.CurrentChest = new HeroesChest(new UserChest { TimeToOpen = TimeSpan.MinValue}, false);
						// IsTest is set on whichever chest is current, whether it was just created
						// or was already there.
						App.Instance.UserInfo.CurrentChest.IsTest = true;
						// Replaces any earlier RewardForTest, so running this command or its
						// second variant overwrites what the other set.
						App.Instance.UserInfo.CurrentChest.RewardForTest = new BattleReward 
						{
							NewUnits = new List<UnitAddedResult>{
								new UnitAddedResult{
									// Unit base id 122 at evolve 1 and level 1; no fragment count
									// is given.
									Unit = new UserUnit{
										BaseId =122,
										Evolve = 1,
										Level = 1,
									}
								},
							},
							NewSpells = new List<SpellAddedResult>{
							    new SpellAddedResult{
							        // Spell base id 47 at evolve 1.
							        Spell = new UserSpell{
							            BaseId = 47,
							            Evolve = 1,
							        }
							    }
							},
							NewArtifactsAddedResult = new List<ArtifactAddedResult>{
								new ArtifactAddedResult{
									// One artifact entry: amount 1, id 10, fragments 5. The same
									// values recur in the pvp reward tests below.
									Amount = 1,
									Id = 10,
									Fragments = 5
								},
							},
						};
					}), typeEnum);
					
					// Same as "Test Map Chest", but the reward has no artifact list. It uses the
					// same chest creation step and overwrites the same RewardForTest field.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("Test Map Chest 2", () =>
					{
						// Creates a chest only when there is none, the same way as the first
						// variant.
						if(App.Instance.UserInfo.CurrentChest == null) App.Instance.UserInfo.CurrentChest = new HeroesChest(new UserChest { TimeToOpen = TimeSpan.MinValue}, false);
						// Flags the current chest as a test chest.
						App.Instance.UserInfo.CurrentChest.IsTest = true;
						// Overwrites the test reward with units and spells only, so
						// NewArtifactsAddedResult is left unset.
						App.Instance.UserInfo.CurrentChest.RewardForTest = new BattleReward 
						{
							NewUnits = new List<UnitAddedResult>{
								new UnitAddedResult{
									// Same unit as in the first chest variant.
									Unit = new UserUnit{
										BaseId =122,
										Evolve = 1,
										Level = 1,
									}
								},
							},
							NewSpells = new List<SpellAddedResult>{
							    new SpellAddedResult{
							        // Same spell as in the first chest variant.
							        Spell = new UserSpell{
							            BaseId = 47,
							            Evolve = 1,
							        }
							    }
							},
						};
					}), typeEnum);

					// Sets the league state to Up, stores both a top reward and a league reward,
					// then opens the pvp screen.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("Test Pvp LeagueUp + Rank Reward", () =>
					{
						// The league state is set before the rewards are stored. The league-change
						// test below sets it after instead.
						App.Instance.PvpInfo.PvpLeagueState = PvpLeagueState.Up;
						// This single list is shared by reference by topReward and leagueReward
						// below, so both rewards report the same artifact entry.
						var artefacts = new List<ArtifactAddedResult>();
						artefacts.Add(new ArtifactAddedResult
						{
							Amount = 1,
							Id = 10,
							Fragments = 5
						});
						// One champion with base id 352, used only in the top reward.
						var champions = new List<ChampionAddedResult>() {
							new ChampionAddedResult
							{
								Champion = new UserChampion{
									BaseId = 352,
								},
							},
						};

						// The top reward holds the artifacts and the champion.
						var topReward = new UserReward
						{
							Artifacts = artefacts,
							Champions = champions,
						};
						// The league reward holds the same artifact list plus 10 coins and 1 gem.
						var leagueReward = new UserReward
						{
							Artifacts = artefacts,
							Coins = 10,
							Gems = 1,
						};
						
						// The first argument is the top reward and the second the league reward.
						// The same argument order appears in the later calls, where one side is
						// left null.
						App.Instance.PvpInfo.SetLeagueReward(topReward, leagueReward);
						
						// Looks up the PvpScreenView instance through the navigation service and
						// navigates to it. The other pvp tests end with the same two steps.
						var screen = NavigationService.Instance.GetScreen<PvpScreenView>();
						// Navigates to the pvp screen, after the league state and rewards have
						// been set.
						NavigationService.Instance.Navigate(screen);
					}), typeEnum);
					
					// Updates the pvp info with a score of 1200, stores only a top reward, and
					// then marks the league as Up.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("Test Pvp League Change Up", () =>
					{
							
						// Artifact entry with the same values as in the other pvp tests.
						var artefacts = new List<ArtifactAddedResult>();
						artefacts.Add(new ArtifactAddedResult
						{
							Amount = 1,
							Id = 10,
							Fragments = 5
						});
						// The same champion id, 352, as in the league-up test.
						var champions = new List<ChampionAddedResult>() {
							new ChampionAddedResult
							{
								Champion = new UserChampion{
									BaseId = 352,
								},
							},
						};
						
						// Unlike the other samples, this unit sets Atk, Hp and Rvv in addition to
						// BaseId, Evolve and Level.
						var units = new List<UnitAddedResult>() {
							new UnitAddedResult
							{
								// Atk 1, Hp 20, Rvv 2, BaseId 122, evolve 1, level 1.
								Unit = new UserUnit
								{
									BaseId = 122,
									Atk = 1,
									Hp = 20,
									Rvv = 2,
									Evolve = 1,
									Level = 1,
								},
							},
						};
				
						// Score 1200 and three wins toward a chest are passed in a new PvpInfo.
						// All its other fields keep their defaults.
						App.Instance.PvpInfo.Update(new PvpInfo(){ Score = 1200, WinsForChest = 3});
						// This reward, made of artifacts, champion and unit, is passed in the
						// first (top reward) position below.
						var leagueReward = new UserReward
						{
							Artifacts = artefacts,
							Champions = champions,
							Units = units,
						};
						
						// The second position is null here, so only the top reward is set.
						App.Instance.PvpInfo.SetLeagueReward(leagueReward, null);
						// Here the state is assigned after Update and SetLeagueReward, where the
						// combined test above assigns it first.
						App.Instance.PvpInfo.PvpLeagueState = PvpLeagueState.Up;
						
						var screen = NavigationService.Instance.GetScreen<PvpScreenView>();
						NavigationService.Instance.Navigate(screen);
						
					}), typeEnum);
					
					// Only changes the league state to Down and opens the pvp screen. No rewards
					// are set and earlier ones are not cleared here.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("Test Pvp League Change Down", () =>
					{
						// No SetLeagueReward call, so whatever rewards an earlier test stored
						// remain in PvpInfo.
						App.Instance.PvpInfo.PvpLeagueState = PvpLeagueState.Down;
						
						var screen = NavigationService.Instance.GetScreen<PvpScreenView>();
						NavigationService.Instance.Navigate(screen);
					}), typeEnum);

					
					// The three "Rank Reward" tests pass null as the top reward and vary only the
					// league reward. This one uses the artifact entry alone.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("Test Pvp Rank Reward 1", () =>
					{
						// The same artifact values as in the other tests: amount 1, id 10,
						// fragments 5.
						var artefacts = new List<ArtifactAddedResult>();
						artefacts.Add(new ArtifactAddedResult
						{
							Amount = 1,
							Id = 10,
							Fragments = 5
						});

						// A league reward that holds only the artifact list.
						var leagueReward = new UserReward
						{
							Artifacts = artefacts,
						};
						
						// The first argument is null, so only the league reward is set before
						// navigating.
						App.Instance.PvpInfo.SetLeagueReward(null, leagueReward);
						var screen = NavigationService.Instance.GetScreen<PvpScreenView>();
						NavigationService.Instance.Navigate(screen);
					}), typeEnum);
						
					// Variant with currency only: 10 coins and 1 gem, and no artifacts.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("Test Pvp Rank Reward 2", () =>
                    {
						// No Artifacts list is set in this reward.
						var leagueReward = new UserReward
						{
							Coins = 10,
							Gems = 1,
						};
						
						// The top reward is null again.
						App.Instance.PvpInfo.SetLeagueReward(null, leagueReward);
						var screen = NavigationService.Instance.GetScreen<PvpScreenView>();
						NavigationService.Instance.Navigate(screen);
					}), typeEnum);
										
					// Variant that combines the artifact entry with 10 coins and 1 gem, the same
					// content as the league reward in the combined league-up test.
					ConsoleCommandsDatabase.AddCommand(new ActionCommand("Test Pvp Rank Reward 3", () =>
                    {
						// A new list is created here, so nothing is shared with the other
						// commands.
						var artefacts = new List<ArtifactAddedResult>();
						artefacts.Add(new ArtifactAddedResult
						{
							Amount = 1,
							Id = 10,
							Fragments = 5
						});

						// Artifacts, coins and gems together.
						var leagueReward = new UserReward
						{
							Artifacts = artefacts,
							Coins = 10,
							Gems = 1,
						};
						
						// The top reward is null again; navigation follows.
						App.Instance.PvpInfo.SetLeagueReward(null, leagueReward);
						var screen = NavigationService.Instance.GetScreen<PvpScreenView>();
						NavigationService.Instance.Navigate(screen);
					}), typeEnum);

					// These three commands are separate classes, so this method only registers
					// them.
					ConsoleCommandsDatabase.AddCommand(new ShowRateUsPopupCommand(), typeEnum);
					
					ConsoleCommandsDatabase.AddCommand(new PrintUnityCloudBuildManifestCommand(), typeEnum);
					
					ConsoleCommandsDatabase.AddCommand(new PrintLocaleInfoCommand(), typeEnum);
					 
                    // Writes the active offer's details to the Unity log, or "No active offer"
                    // when there is none.
                    ConsoleCommandsDatabase.AddCommand(new ActionCommand("Get Active Offer info", () =>
                    {
	                    // Reads the offer through the NetworkManager singleton each time the
	                    // command runs, so the log shows the current offer.
	                    var activeOffer = MonoSingleton<NetworkManager>.Instance.OfferManager.ActiveOffer;
						// A null offer ends the command after one log line.
						if (activeOffer == null)
						{
							Debug.Log("No active offer");
						}
						else
						{
							// The expiration is a nullable value. When it has no value, the
							// Expiration field in the log is an empty string.
							var expirationDateTime = activeOffer.GetExpirationDateTime();
							// The format writes day.month.year, then the hour on a 24-hour clock
							// and the minutes, all two-digit except the four-digit year.
							var expireTime = expirationDateTime.HasValue ? expirationDateTime.Value.ToString("dd.MM.yyyy HH:mm") : string.Empty;
							// The remaining time is logged through its ToString output.
							var timeLeft = activeOffer.GetTimeLeft();

							// The text has a colon after the Expiration value where the other
							// fields use commas, so the log line reads "Expiration: ...: TimeLeft:
							// ...".
							Debug.LogFormat("PackageId: {0}, SegmentId: {1}, Expiration: {2}: TimeLeft: {3}", 
								activeOffer.PackageId, activeOffer.SegmentId, expireTime, timeLeft.ToString());
						}
                    }), typeEnum);
                    
					// Ends the Custom group.
					break;

				// Registers one TestSpellCommand for each number from 1 to 60, across four loops
				// that each use their own name suffix.
				case CommandsEnum.Custom2:
					
					// Covers 1 to 15, which is 15 commands. AddZero pads the one-digit numbers, so
					// i = 3 gives "03_S_E_T1" and i = 12 gives "12_S_E_T1".
					for (int i = 1; i < 16; i++)
					{
						// Every name in this loop has two digits: 1–9 come out as "01"–"09" after
						// padding, and 10–15 are already two digits.
						ConsoleCommandsDatabase.AddCommand(new TestSpellCommand($"{AddZero(i.ToString())}_S_E_T1"), typeEnum);
			        }
					
					// Covers 16 to 31, which is 16 commands. No padding is needed because every
					// number already has two digits, e.g. i = 16 gives "16_S_F_T1".
					for (int i = 16; i < 32; i++)
					{
						// The number is interpolated as is.
						ConsoleCommandsDatabase.AddCommand(new TestSpellCommand($"{i}_S_F_T1"), typeEnum);
			        }
					
					// Covers 32 to 45, which is 14 commands. Its range starts right where the
					// previous loop's exclusive bound of 32 stops.
					for (int i = 32; i < 46; i++)
					{
						// Names run from "32_S_W_T1" to "45_S_W_T1".
						ConsoleCommandsDatabase.AddCommand(new TestSpellCommand($"{i}_S_W_T1"), typeEnum);
			        }
					
					// Covers 46 to 60, which is 15 commands, so the four loops together register
					// 60 names with no gaps or overlaps.
					for (int i = 46; i < 61; i++)
					{
						// Names run from "46_S_A_T1" to "60_S_A_T1".
						ConsoleCommandsDatabase.AddCommand(new TestSpellCommand($"{i}_S_A_T1"), typeEnum);
			        }
					
                    // Ends the Custom2 group.
                    break;
            }
        }

		/// <summary>
		/// Pads a one-character string with a leading "0" and returns any other length unchanged.
		/// For example, "7" becomes "07", and "12" and "123" stay as they are. Passing null throws
		/// a NullReferenceException when Length is read.
		/// </summary>
		private static string AddZero(string value)
		{
			// Checks the length of the text, not the numeric value, so a one-character input of
			// any kind gets the zero prefix.
			return value.Length == 1 ? $"0{value}" : value;
		}
	}
}
