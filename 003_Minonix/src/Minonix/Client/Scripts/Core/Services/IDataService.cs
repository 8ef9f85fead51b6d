/*
 * Game data service contract. It reads a champion's deck, free and user guardians, spells and the
 * user's artifacts, and it runs upgrades, evolutions, rewards, naming, promo codes, champion
 * selection and slot purchases. The list getters return synchronously, while changes answer
 * through callbacks: most use one complete action and a few use separate success and failure
 * paths.
 */
namespace Minonix.Client.Scripts.Core.Services
{
	#region Using Directives

	using Minonix.Client.Common.Models;
	using Motor.Model;
	using Motor.Protocol.Messages;
	using Motor.Shared;
	using System;
	using System.Collections.Generic;

	#endregion //Using Directives

	public interface IDataService
	{
		List<GameUnit> GetDeckGuardians(GameChampion champion);

		List<GameSpell> GetDeckSpells(GameChampion champion);

		List<GameUnit> GetFreeGuardians(GameChampion champion);

        List<GameUnit> GetUserGuardians(GameChampion champion);

		List<GameSpell> GetFreeSpells(GameChampion champion);

		List<GameArtifact> GetUserArtifacts();

		void UpdateDeck(UserChampionSlot userChampionSlot, Action <bool> onComplete);

		/// <summary>
		/// The caller supplies the dust count and coin cost, and completion yields a GameUnit.
		/// </summary>
		void UpgradeUnit(ObjectId id, int dustCount, int coinsCost, Action <GameUnit> complete);

        void EvolveUnit(ObjectId id, List<EvolveArtifact> artifacts, Action <GameUnit> action);

		void GetUnitDataForUpgrade(ObjectId id, Action<GetUnitUpgradeInfoSuccess> complete);

		void GetNextEvolveUserUnit(ObjectId id, Action<GetUnitUpgradeInfoSuccess> complete);

		void EvolveUserSpell(ObjectId id, int price, List<EvolveArtifact> artifacts, Action<UserSpell> complete);

		/// <summary>
		/// Delivers the cost as a plain int through the callback rather than as a message object.
		/// </summary>
		void GetCostForEvolve(ObjectId id, Action<int> complete);

		void CollectChestReward(int chestId, bool dailyChest, Action<BattleReward> complete);

		void SetCharacterName(string characterName, Action onSuccess, Action onFail);
		
		void UsePromoCode(string code, Action onSuccess, Action<string> onFail);

		/// <summary>
		/// oldChampionId is nullable, so a call can name no previous champion. Failure reports a
		/// SelectChampionFail.FailedReason.
		/// </summary>
		void SelectChampion(int newChampionId, int? oldChampionId, int championChangePrice, Action succeed, Action<SelectChampionFail.FailedReason> failed);

		void BuyChampionSlot(int slotCost, Action succeed, Action<BuyChampionSlotFail.FailedReason> failed);

        void EvolveTutorialUnit(Action<GameUnit> complete);

		void CollectGoalReward(int goalId, Action<bool> complete);

		void CollectAchievementReward(int goalId, Action<bool> complete);

		void CollectEventGoalReward(string eventId, int goalId, Action<bool> complete);
	}
}
