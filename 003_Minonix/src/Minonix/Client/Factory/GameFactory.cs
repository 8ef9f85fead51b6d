/*
 * Builds client-side game models (players, champions, units, spells and artifacts) by joining
 * static base data from the settings with server or user records, and fills fragment counts from
 * the app's user info. The CreatePlayer overloads assemble a Player from a battle wave, a clan
 * boss, a PvP profile or the app's own champion and deck, and hand each part to the
 * CreateGameChampion, CreateGameSpell and CreateGameUnit overloads. Most builders first check that
 * the base id exists, log an error and return null if it does not, so callers can receive null.
 * Skills are resolved from the settings after construction: units by the current evolve's skill
 * order, champions by permanent skills plus one level range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Core.Logger;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Models;
using Minonix.Client.Common.Models;
using Minonix.Client.Common.Models.Stats;
using Minonix.Client.Common.ModelsExt;
using Minonix.Client.Core;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Model.Effect;
using Motor.Model.Extensions;
using Motor.Protocol;
using Motor.Protocol.Messages;
using Motor.Shared;
using Artifact = Motor.Model.Artifact;
using Champion = Motor.Model.Champion;
using GameChampion = Minonix.Client.Common.Models.GameChampion;
using GameSpell = Minonix.Client.Common.Models.GameSpell;
using GameUnit = Minonix.Client.Common.Models.GameUnit;
using Skill = Motor.Model.Skill;
using Spell = Motor.Model.Spell;
using Unit = Motor.Model.Unit;
using UserChampion = Minonix.Client.Common.Models.UserChampion;
using UserStatsInfo = Minonix.Client.Common.Models.Stats.UserStatsInfo;

namespace Minonix.Client.Factory
{
    public class GameFactory
    {
        /// <summary>
        /// Supplies the base dictionaries (champions, units, spells, skills, artifacts) and helpers
        /// for rarity types and unit identifiers.
        /// </summary>
        private readonly ISettings _settings;
        /// <summary>
        /// Supplies UserInfo and PlayerChampion; these are read on each call, so results reflect
        /// the app's state at that moment.
        /// </summary>
        private readonly IApp _app;
        private EffectFactory _effectFactory;


        public GameFactory(ISettings settings, IApp app)
        {
            _settings = settings;
            _app = app;
        }

        #region CreatePlayer

        /// <summary>
        /// Each wave spell and unit is converted in order; a failed conversion adds null, so the
        /// lists keep the wave's length and positions.
        /// </summary>
        public Player CreatePlayer(BattleWave wave)
        {
            Player player = new Player();

            GameChampion gameChampion = CreateGameChampion(wave.Champion);
            player.Champion = gameChampion;

            player.Spells = new List<GameSpell>();
            for (int i = 0; i < wave.Spells.Count; i++)
            {
                player.Spells.Add(CreateGameSpell(wave.Spells[i]));
            }
            player.Units = new List<GameUnit>();
            for (int i = 0; i < wave.Units.Count; i++)
            {
                player.Units.Add(CreateGameUnit(wave.Units[i]));
            }
            return player;
        }

        /// <summary>
        /// A clan boss player has only a champion; its spell and unit lists are empty rather than
        /// null.
        /// </summary>
        public Player CreatePlayer(ClanBoss boss, int evolve = 0)
        {
            Player player = new Player();

            GameChampion gameChampion = CreateGameChampion(boss, evolve);
            player.Champion = gameChampion;

            player.Spells = new List<GameSpell>();
            player.Units = new List<GameUnit>();

            return player;
        }

        /// <summary>
        /// The champion's stats come from the profile rather than from the local user info, and its
        /// skills are chosen by the profile's level. Null spell or unit lists in the profile give
        /// empty lists.
        /// </summary>
        public Player CreatePlayer(PvpProfile pvpProfile)
        {
            Player player = new Player();

            Champion baseChampion = _settings.BaseChampions[pvpProfile.ChampionId];
            UserChampion pvpUserChampion = new UserChampion(pvpProfile.ChampionId);
            player.Champion = new GameChampion(baseChampion, pvpUserChampion)
            {
                StatsInfo = new UserStatsInfo(pvpProfile.Stats),
                FullIdentifier = baseChampion.Identifier.ToString()
            };
            InsertChampionSkills(player.Champion, pvpProfile.Level);

            player.Spells = new List<GameSpell>();
            if (pvpProfile.Spells != null)
            {
                for (int i = 0; i < pvpProfile.Spells.Count; i++)
                {
                    player.Spells.Add(CreateGameSpell(pvpProfile.Spells[i]));
                }
            }
            player.Units = new List<GameUnit>();
            if (pvpProfile.Units != null)
            {
                for (int i = 0; i < pvpProfile.Units.Count; i++)
                {
                    player.Units.Add(CreateGameUnit(pvpProfile.Units[i]));
                }
            }
            return player;
        }

        /// <summary>
        /// Builds no new models: the champion and the deck's spells and units are the existing
        /// objects held by the app and UserInfo, so changes to them through this Player also affect
        /// those shared objects.
        /// </summary>
        public Player CreatePlayer()
        {
            Player player = new Player();

            player.Champion = _app.PlayerChampion;

            UserChampionSlot.ChampionDeck curDeck = player.Champion.UserChampion.UserChampionSlot.Deck;
            player.Spells = new List<GameSpell>();
            for (int i = 0; i < curDeck.Spells.Count; i++)
            {
                player.Spells.Add(_app.UserInfo.Spells[curDeck.Spells[i]]);
            }

            player.Units = new List<GameUnit>();
            for (int i = 0; i < curDeck.Units.Count; i++)
            {
                player.Units.Add(_app.UserInfo.Units[curDeck.Units[i]]);
            }

            return player;
        }

        #endregion

        #region CreateGameSpell


        /// <summary>
        /// Evolve is 1-based here: evolve 2 takes its rarity from Evolves[1]. ObjectId.Empty is
        /// passed because this item has no user-owned instance id.
        /// </summary>
        public GameSpell CreateGameSpell(SpellGameItem spell)
        {

            if (spell == null)
            {
                LogService.Error(this, LogType.Game, "Can't create GameUnit. UserUnit is empty");
                return null;
            }

            if (!_settings.BaseSpells.ContainsKey(spell.Id))
            {
                LogService.Error(this, LogType.Game, "Can't create GameUnit. Can't find unit with baseId " + spell.Id);
                return null;
            }

            int outValue;
            // A missing fragment map, a missing entry or a count of 0 all end as null Fragments
            // below.
            int fragments = _app.UserInfo.SpellFragments != null && _app.UserInfo.SpellFragments.TryGetValue(spell.Id, out outValue) ? outValue : 0;

            Spell baseSpell = _settings.BaseSpells[spell.Id];
            GameSpell userSpell = new GameSpell(baseSpell, spell.Evolve, ObjectId.Empty)
            {
                RarityType = _settings.GetRarityType(baseSpell.Evolves[spell.Evolve - 1].Rarity),
                Fragments = fragments == 0 ? null : (int?)fragments
            };
            return userSpell;
        }

        /// <summary>
        /// A bare base spell is always built at evolve 1 with the rarity of its first evolve.
        /// </summary>
        public GameSpell CreateGameSpell(Spell spell)
        {

            if (spell == null)
            {
                LogService.Error(this, LogType.Game, "Can't create GameUnit. UserUnit is empty");
                return null;
            }

            if (!_settings.BaseSpells.ContainsKey(spell.Id))
            {
                LogService.Error(this, LogType.Game, "Can't create GameUnit. Can't find unit with baseId " + spell.Id);
                return null;
            }

            int outValue;
            int fragments = _app.UserInfo.SpellFragments != null && _app.UserInfo.SpellFragments.TryGetValue(spell.Id, out outValue) ? outValue : 0;

            Spell baseSpell = _settings.BaseSpells[spell.Id];
            GameSpell userSpell = new GameSpell(baseSpell, 1, ObjectId.Empty)
            {
                RarityType = _settings.GetRarityType(baseSpell.Evolves[0].Rarity),
                Fragments = fragments == 0 ? null : (int?)fragments
            };
            return userSpell;
        }

        /// <summary>
        /// Copies the enemy spell into a UserSpell and defers to that overload, so it gets the same
        /// id check, evolve 0 rejection and rarity lookup.
        /// </summary>
        public GameSpell CreateGameSpell(EnemySpell spell)
        {
            var userSpell = new UserSpell()
            {
                BaseId = spell.BaseId,
                Evolve = spell.Evolve,
                Id = spell.Id
            };

            GameSpell gameSpell = CreateGameSpell(userSpell);
            return gameSpell;
        }


        #endregion

        #region CreateGameUnit
        /// <summary>
        /// Thin wrapper: a non-null item is rebuilt from its id, evolve and level by the core
        /// overload below.
        /// </summary>
        public GameUnit CreateGameUnit(UnitGameItem unitGameItem)
        {

            if (unitGameItem == null)
            {
                LogService.Error(this, LogType.Game, "Can't create GameUnit. UserUnit is empty");
                return null;
            }

            var unit = CreateGameUnit(unitGameItem.Id, unitGameItem.Evolve, unitGameItem.Level);
            return unit;
        }

        /// <summary>
        /// Core unit builder that the other unit overloads use. Stats are computed from the base
        /// unit for the given evolve and level with the weight and factor settings, placed in a
        /// fresh UserUnit, and wrapped in a GameUnit with identifier, rarity (1-based evolve) and
        /// fragments.
        /// </summary>
        public GameUnit CreateGameUnit(int id, int evolve, int level)
        {
            if (!_settings.BaseUnits.ContainsKey(id))
            {
                LogService.Error(this, LogType.Game, "Can't create GameUnit. Can't find unit with baseId " + id);
                return null;
            }

            Unit baseUnit = _settings.BaseUnits[id];
            var stats = baseUnit.GetStatsForLevel(evolve, level, _settings.BaseWeightsSettings, _settings.FactorsSettings);

            int outValue;
            int fragments =
                _app.UserInfo.UnitFragments != null && _app.UserInfo.UnitFragments.TryGetValue(baseUnit.Id, out outValue)
                    ? outValue
                    : 0;

            var userUnit = new UserUnit
            {
                Atk = stats.Atk,
                Evolve = evolve,
                Hp = stats.Hp,
                Level = level,
                Rvv = stats.Rvv
            };

            GameUnit unit = new GameUnit(baseUnit, userUnit)
            {
                FullIdentifier = _settings.GetUnitId(id, evolve),
                RarityType = _settings.GetRarityType(baseUnit.Evolves[evolve - 1].Rarity),
                Fragments = fragments == 0 ? null : (int?)fragments
            };
            // InsertSkills reads unit.CurrentEvolve, so it has to run after the GameUnit is
            // constructed.
            InsertSkills(unit);
            // Name falls back in two steps: the unit's own name, then the base unit's name, then
            // the fixed placeholder.
            if (string.IsNullOrEmpty(unit.Name))
                unit.Name = _settings.BaseUnits[id].Name;

            if (string.IsNullOrEmpty(unit.Name))
                unit.Name = "Nonamed unit";
            return unit;
        }

        /// <summary>
        /// A base unit is always built at evolve 1 and level 1.
        /// </summary>
        public GameUnit CreateGameUnit(Unit unit, string newName = null)
        {
            if (unit == null)
            {
                LogService.Error(this, LogType.Game, "Can't create GameUnit. UserUnit is empty");
                return null;
            }

            var newGameUnit = CreateGameUnit(unit.Id, 1, 1);

            return newGameUnit;
        }

        /// <summary>
        /// The unit is first built from base stats for the record's evolve and level, then
        /// UpdateUserUnit is given the user's own record; the update is skipped when the build
        /// returned null.
        /// </summary>
        public GameUnit CreateGameUnit(UserUnit userUnit, string newName = null)
        {
            if (userUnit == null)
            {
                LogService.Error(this, LogType.Game, "Can't create GameUnit. UserUnit is empty");
                return null;
            }
            GameUnit unit = CreateGameUnit(userUnit.BaseId, userUnit.Evolve, userUnit.Level);

            if (unit != null)
                unit.UpdateUserUnit(userUnit);

            return unit;
        }

        /// <summary>
        /// Unlike the user-unit path, the UserUnit passed to UpdateUserUnit carries the enemy's own
        /// Atk, Hp and Rvv values, and the enemy record is kept on the unit.
        /// </summary>
        public GameUnit CreateGameUnit(EnemyUnit enemyUnit, string newName = null)
        {
            if (enemyUnit == null)
            {
                LogService.Error(this, LogType.Game, "Can't create GameUnit. EnemyUnit is empty");
                return null;
            }

            GameUnit unit = CreateGameUnit(enemyUnit.BaseId, enemyUnit.Evolve, enemyUnit.Level);

            var userUnit = new UserUnit
            {
                Id = enemyUnit.Id,
                BaseId = enemyUnit.BaseId,
                Atk = enemyUnit.Atk,
                Hp = enemyUnit.Hp,
                Rvv = enemyUnit.Rvv,
                Evolve = enemyUnit.Evolve,
                Level = enemyUnit.Level
            };

            if (unit != null)
            {
                unit.Enemy = enemyUnit;
                unit.UpdateUserUnit(userUnit);
            }

            return unit;
        }
        #endregion

        #region CreateGameChampion

        /// <summary>
        /// StatsInfo is the app's shared user stats object, not a copy made from the champion
        /// record, and skills are chosen by the level argument.
        /// </summary>
        public GameChampion CreateGameChampion(Motor.Protocol.Messages.UserChampion userChampion, UserChampionSlot userChampionSlot, int level)
        {
            if (userChampion == null)
            {
                LogService.Error(this, LogType.Game, "Can't create GameChampion. UserChampion is empty");
                return null;
            }

            if (!_settings.BaseChampions.ContainsKey(userChampion.BaseId))
            {
                LogService.Error(this, LogType.Game, "Can't create GameChampion. Can't find champion with baseId " + userChampion.BaseId);
                return null;
            }
            Champion baseChampion = _settings.BaseChampions[userChampion.BaseId];


            int outValue;
            int fragments =
                _app.UserInfo.ChampionFragments != null && _app.UserInfo.ChampionFragments.TryGetValue(userChampion.BaseId, out outValue)
                    ? outValue
                    : 0;


            // The protocol champion and its slot are wrapped together; the slot is where
            // CreatePlayer() later reads the deck.
            UserChampion championToCreate = new UserChampion(userChampion, userChampionSlot);


            GameChampion champion = new GameChampion(baseChampion, championToCreate)
            {
                FullIdentifier = baseChampion.Identifier.ToString(),
                StatsInfo = _app.UserInfo.StatsInfo,
                Fragments = fragments == 0 ? null : (int?)fragments
            };
            InsertChampionSkills(champion, level);
            if (string.IsNullOrEmpty(champion.Name))
                champion.Name = "Nonamed champion";
            return champion;
        }

        /// <summary>
        /// Builds a champion from its id alone: the protocol record carries only BaseId and the
        /// slot is null. Skills follow the player's current progress level.
        /// </summary>
        public GameChampion CreateGameChampion(int championId)
        {
            if (!_settings.BaseChampions.ContainsKey(championId))
            {
                LogService.Error(this, LogType.Game, "Can't create GameChampion. Can't find champion with baseId " + championId);
                return null;
            }
            Champion baseChampion = _settings.BaseChampions[championId];


            int outValue;
            int fragments =
                _app.UserInfo.ChampionFragments != null && _app.UserInfo.ChampionFragments.TryGetValue(baseChampion.Id, out outValue)
                    ? outValue
                    : 0;

            GameChampion champion = new GameChampion(baseChampion, new UserChampion(new Motor.Protocol.Messages.UserChampion() { BaseId = baseChampion.Id }, null))
            {
                FullIdentifier = baseChampion.Identifier.ToString(),
                StatsInfo = _app.UserInfo.StatsInfo,
                Fragments = fragments == 0 ? null : (int?)fragments
            };
            InsertChampionSkills(champion, _app.UserInfo.Progress.LevelInfo.Level);
            if (string.IsNullOrEmpty(champion.Name))
                champion.Name = "Nonamed champion";
            return champion;
        }
        #endregion


        /// <summary>
        /// Evolve 0 is rejected because the rarity lookup reads Evolves[Evolve - 1], which would be
        /// index -1.
        /// </summary>
        public GameSpell CreateGameSpell(UserSpell userSpell)
        {

            if (userSpell == null)
            {
                LogService.Error(this, LogType.Game, "Can't create GameSpell. UserSpell is empty");
                return null;
            }

            if (!_settings.BaseSpells.ContainsKey(userSpell.BaseId))
            {
                LogService.Error(this, LogType.Game, "Can't create GameSpell. Can't find spell with baseId " + userSpell.BaseId);
                return null;
            }

            if (userSpell.Evolve == 0)
            {
                LogService.Error(this, LogType.Game, "UserSpell evolve = 0, BaseId = " + userSpell.BaseId);
                return null;
            }
            Spell baseSpell = _settings.BaseSpells[userSpell.BaseId];
            List<BaseEffect> effects = baseSpell.Evolves[userSpell.Evolve - 1].SpellEffects;

            int outValue;
            int fragments =
                _app.UserInfo.SpellFragments != null && _app.UserInfo.SpellFragments.TryGetValue(baseSpell.Id, out outValue)
                    ? outValue
                    : 0;

            var laser = new GameSpell(baseSpell, userSpell)
            {
                RarityType = _settings.GetRarityType(baseSpell.Evolves[userSpell.Evolve - 1].Rarity),
                Fragments = fragments == 0 ? null : (int?)fragments
            };
            return laser;
        }


        /// <summary>
        /// The artifact id is read straight from the base dictionary with no presence check; base
        /// fields are copied and the count is the caller's.
        /// </summary>
        public GameArtifact CreateGameArtifact(int artifactId, int count)
        {
            Artifact baseArtifact = _settings.BaseArtifacts[artifactId];

            var artifact = new GameArtifact
            {
                Id = baseArtifact.Id,
                Identifier = baseArtifact.Identifier,
                Rarity = baseArtifact.Rarity,
                BuyPriceInGems = baseArtifact.BuyPriceInGems,
                Count = count,
            };
            return artifact;
        }

        #region private methods

        #region Skill

        /// <summary>
        /// Starts from an empty list, so a unit whose evolve has no skills ends with no skills
        /// rather than null.
        /// </summary>
        private void InsertSkills(GameUnit unit)
        {
            unit.Skills = new List<Skill>();
            Evolve evolve = unit.CurrentEvolve;

            if (evolve.Skills == null)
                return;

            // Sorts the evolve's skill list in place by Order, so the list held by the evolve
            // stays reordered after this call.
            evolve.Skills.Sort((UnitSkill skill1, UnitSkill skill2) => skill1.Order.CompareTo(skill2.Order));

            for (int i = 0; i < evolve.Skills.Count; i++)
            {
                Skill skill = null;
                int skillId = evolve.Skills[i].SkillId;
                // TryGetValue leaves skill null for an unknown id, and that null is still added so
                // positions match the evolve's skill entries.
                _settings.BaseSkills.TryGetValue(skillId, out skill);
                unit.Skills.Add(skill);
            }
        }
        #endregion

        /// <summary>
        /// IsUnit decides whether BaseId refers to the unit table or the champion table, and each
        /// branch below reads only the matching table. Skills come from the enemy's explicit skill
        /// id list instead of a level range.
        /// </summary>
        private GameChampion CreateGameChampion(EnemyChampion enemyChampion)
        {
            if (enemyChampion == null)
            {
                LogService.Error(this, LogType.Game, "Can't create GameChampion. EnemyChampion is empty");
                return null;
            }

            if (enemyChampion.IsUnit && !_settings.BaseUnits.ContainsKey(enemyChampion.BaseId))
            {
                LogService.Error(this, LogType.Game, "Can't create GameChampion from unit. Can't find unit with baseId " + enemyChampion.BaseId);
                return null;
            }

            if (!enemyChampion.IsUnit && !_settings.BaseChampions.ContainsKey(enemyChampion.BaseId))
            {
                LogService.Error(this, LogType.Game, "Can't create GameChampion. Can't find champion with baseId = {0}", enemyChampion.BaseId);
                return null;
            }

            UserChampion userChampion = new UserChampion(new Motor.Protocol.Messages.UserChampion { BaseId = enemyChampion.BaseId }, null);
            GameChampion champion = new GameChampion(enemyChampion, userChampion)
            {
                StatsInfo = new UserStatsInfo(enemyChampion.Stats)
            };

            champion.Skills = new List<Skill>();
            if (enemyChampion.SkillIds != null)
            {
                for (int i = 0; i < enemyChampion.SkillIds.Count; i++)
                {
                    Skill skill = null;
                    int skillId = enemyChampion.SkillIds[i];
                    _settings.BaseSkills.TryGetValue(skillId, out skill);
                    champion.Skills.Add(skill);
                }
            }

            if (enemyChampion.IsUnit)
            {
                // For a unit-based enemy, the identifier is the unit identifier plus "-" and the
                // evolve, so evolve 3 appends "-3"; the name comes from that evolve (1-based).
                champion.FullIdentifier = _settings.BaseUnits[enemyChampion.BaseId].Identifier + "-" + enemyChampion.Evolve;
                champion.Name = _settings.BaseUnits[enemyChampion.BaseId].Evolves[enemyChampion.Evolve - 1].Name;
            }
            else
            {
                Champion baseChampion = _settings.BaseChampions[champion.BaseId];
                champion.FullIdentifier = baseChampion.Identifier.ToString();
                champion.Name = baseChampion.Name;
            }

            if (string.IsNullOrEmpty(champion.Name))
                champion.Name = "Nonamed champion";
            return champion;
        }

        /// <summary>
        /// A clan boss gets skills for level 0, so only permanent skills and a level range that
        /// includes 0 apply.
        /// </summary>
        private GameChampion CreateGameChampion(ClanBoss boss, int evolve)
        {
            GameChampion champion = new ClanGameChampion(boss, evolve)
            {
                FullIdentifier = boss.Identifier.ToString()
            };
            InsertChampionSkills(champion, 0);

            return champion;
        }


        /// <summary>
        /// Permanent skills come first, then the skills of the first level range whose inclusive
        /// bounds contain the level. With ranges 1–10 and 11–20, level 11 picks the second; a level
        /// outside all ranges adds nothing. Ids are read with the indexer, so unlike unit skills no
        /// null placeholders are added.
        /// </summary>
        private void InsertChampionSkills(GameChampion gameChampion, int level)
        {
            List<int> skillsId = new List<int>();
            skillsId.AddRange(gameChampion.PermanentSkills);

            if (gameChampion.LevelRanges != null)
            {
                var skillsForLevel = gameChampion.LevelRanges.FirstOrDefault((range) => range.MinLevel <= level && level <= range.MaxLevel);
                if (skillsForLevel != null)
                {
                    skillsId.AddRange(skillsForLevel.Skills);
                }
            }

            gameChampion.Skills = new List<Skill>();
            for (int i = 0; i < skillsId.Count; i++)
            {
                gameChampion.Skills.Add(_settings.BaseSkills[skillsId[i]]);
            }
        }
        #endregion

        /// <summary>
        /// Prepares the tutorial evolve unit: a copy of the configured unit at evolve 1 with Atk
        /// and Hp each lowered by 10 (Atk 50 becomes 40). Its level is then raised to the maximum
        /// for evolve 1, it is marked available, and it is stored on UserInfo.UnitForEvolve.
        /// </summary>
        public void CreateGameUnitForEvolve()
        {
            UserUnit userUnit = new UserUnit
            {
                Id = _settings.TutorialSettings.EvolveUnit.Id,
                Atk = _settings.TutorialSettings.EvolveUnit.Atk - 10,
                BaseId = _settings.TutorialSettings.EvolveUnit.BaseId,
                Evolve = 1,
                Hp = _settings.TutorialSettings.EvolveUnit.Hp - 10,
                Level = _settings.TutorialSettings.EvolveUnit.Level,
            };

            GameUnit unit = CreateGameUnit(userUnit);
            unit.Level = unit.GetMaxLevel(1, _settings.BaseWeightsSettings);
            unit.Available = true;

            _app.UserInfo.UnitForEvolve = unit;
        }
    }
}
