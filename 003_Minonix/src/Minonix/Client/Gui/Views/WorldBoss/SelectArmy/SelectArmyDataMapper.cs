/*
 * Builds the SelectArmyData for the army selection screen from the player's data and the current
 * world boss event. Champions come from occupied champion slots, guardians from units and spells
 * from spells. Anything whose id appears in the boss info's used lists is marked unavailable, and
 * damage values come from the boss settings. Initialize is called on the finished data before it
 * is returned.
 */
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.GameEvents.WorldBoss;
using Minonix.Client.Gui.Views.WorldBoss.SelectArmy.Domain;
using Newtonsoft.Json.Utilities;

namespace Minonix.Client.Gui.Views.WorldBoss.SelectArmy
{
	public class SelectArmyDataMapper : IDataMapper<SelectArmyData>
	{
		private readonly UserInfo _userInfo;
		private readonly WorldBossEventInfo _eventInfo;

		public SelectArmyDataMapper(UserInfo userInfo, WorldBossEventInfo eventInfo)
		{
			_userInfo = userInfo;
			_eventInfo = eventInfo;
		}

		public SelectArmyData GetData()
		{
			var data = new SelectArmyData();

			foreach (var champion in _userInfo.UserChampions.ChampionsSlot)
			{
				// Empty champion slots are skipped.
				if (!champion.ChampionId.HasValue)
					continue;

				var gameChamp = _userInfo.UserChampions.Champions[champion.ChampionId.Value];
				data.Champions.Add(new SelectChampionData
				{
					Available = !_eventInfo.BossInfo.UsedChampions.Contains(gameChamp.BaseId),
					Champion = gameChamp,
					Health = _userInfo.StatsInfo.Hp,
					DeckSize = "15"
				});
			}

			// FindIndex returns the first available champion. When none is available, the first
			// champion is selected instead, since SelectChampionData lets Selected be set
			// regardless of availability.
			var lastAvailavbieChampion = data.Champions.FindIndex(champ => champ.Available);
			data.Champions[lastAvailavbieChampion != -1 ? lastAvailavbieChampion : 0].Selected = true;

			foreach (var unit in _userInfo.Units.Values)
			{
				data.Army.Add(new SelectGuardianData
				{
					Available = !_eventInfo.BossInfo.UsedUnits.Contains(unit.Id),
					Damage = _eventInfo.BossSettings.GetUnitDamage(unit.CurrentEvolve.Rarity, unit.Level),
					EvolveId = unit.EvolveIndex,
					EvolveIdentifier = unit.CurrentEvolve.Identifier,
					Id = unit.Identifier,
					ObjectId = unit.Id,
					Level = unit.Level,
					Rarity = unit.CurrentEvolve.Rarity,
					RarityType = unit.RarityType,
					Name = unit.Name
				});
			}

			foreach (var spell in _userInfo.Spells.Values)
			{
				data.Army.Add(new SelectSpellData
				{
					Available = !_eventInfo.BossInfo.UsedSpells.Contains(spell.Id),
					Damage = _eventInfo.BossSettings.GetSpellDamage(spell.CurrentEvolve.Rarity),
					EvolveIdentifier = spell.FullIdentifier,
					Id = spell.BaseId,
					ObjectId = spell.Id,
					Rarity = spell.CurrentEvolve.Rarity,
					RarityType = spell.RarityType,
					Name = spell.Name
				});
			}

			// Runs only after every champion and army item has been added.
			data.Initialize();
			return data;
		}
	}
}
