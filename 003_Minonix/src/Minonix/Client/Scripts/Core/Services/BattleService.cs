/*
 * Builds the settings for a clan boss, campaign or PvP battle, stores them in
 * App.Instance.BattleSettings, and queues the assets the battle needs with the asset manager. Each
 * InitializeBattle overload picks a builder; LoadAssetBundle then walks the background and both
 * players' champions, units and spells. The walk follows effects. Skills granted by add-skill
 * effects are gathered into a closed set before their animations are queued. Effects that create
 * spell or unit cards build those cards through the game factory and queue their assets in turn,
 * so loading recurses through LoadSpellAssets, LoadUnitAssets and LoadEffectAnimation. Asset names
 * are a short prefix plus an identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Battle.Domain;
using Minonix.Client.Battle.Effects;
using Minonix.Client.Battle.Models;
using Minonix.Client.Battle.Settings;
using Minonix.Client.Common;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using Motor.Model;
using Motor.Model.Bot;
using Motor.Model.Effect;
using Motor.Protocol.Messages;
using Motor.Shared.Enums;

namespace Minonix.Client.Scripts.Core.Services {
  public class BattleService {
    private Factory.GameFactory _gameFactory;
    private ISettings _settings;
    private HeroesAssetManager _assetManager;

    /// <summary>
    /// Dependencies are taken from the App and asset manager singletons at construction, so those
    /// must exist before a BattleService is created.
    /// </summary>
    public BattleService() {
      _gameFactory = App.Instance.GameFactory;
      _settings = App.Instance.Settings;
      _assetManager = HeroesAssetManager.Instance;
    }

    public void InitializeBattle(int clanBossId, int currentHealth) {
      var settings = CreateClanBossBattleSettings(clanBossId, currentHealth);
      // Settings are published on the App before assets are queued; each overload follows this
      // order.
      App.Instance.BattleSettings = settings;
      LoadAssetBundle(settings);
    }

    public void InitializeBattle(StartMissionSuccess startMission, int missionId, bool isTutorial) {
      var settings = CreateCampaignBattleSettings(startMission, missionId, isTutorial);
      App.Instance.BattleSettings = settings;
      LoadAssetBundle(settings);
    }

    public void InitializeBattle(PvpSearchCompleted message, bool reconnect = false) {
      var settings = CreateBattleSettings(message);
      // Reconnect is set after building, since the builder leaves it at its default.
      settings.Reconnect = reconnect;
      App.Instance.BattleSettings = settings;
      LoadAssetBundle(settings);
    }

    private ClanBossBattleSettings CreateClanBossBattleSettings(int bossId, int health) {
      var clanBoss = _settings.ClanBossSettings.Bosses.FirstOrDefault(boss => boss.Id == bossId);
      // A missing boss is only logged; clanBoss stays null and is still passed to CreatePlayer.
      if (clanBoss == null) {
        LogService.Error(this, LogType.Game, "Clan Boss with id {0} is null;", bossId);
      }
      var player = _gameFactory.CreatePlayer();
      var opponent = _gameFactory.CreatePlayer(clanBoss);

      var settings = new ClanBossBattleSettings(player, opponent, "7", health);
      return settings;
    }

    private CampaignBattleSettings CreateCampaignBattleSettings(StartMissionSuccess startMission, int missionId, bool isTutorial) {
      var mission = _settings.CampaignSettings.Missions[missionId];
      // Sorts the waves of the shared mission settings in place by Order, so the first wave below
      // is the one with the lowest Order; a mission with no waves throws at the index.
      mission.Waves.Sort((w1, w2) => w1.Order.CompareTo(w2.Order));
      var specialQuest = _settings.CampaignSettings.GetSpecialQuestByQuestId(mission.QuestId);
      var missionModel = new MissionModel {
        MissionId = missionId,
        AttemptId = startMission.AttemptId,
        Waves = mission.Waves,
        IsSpecial = specialQuest != null
      };
      var botId = missionModel.Waves[0];

      BotBehavior behavior;
      // A missing behavior only logs a warning; behavior is then null, the out default of
      // TryGetValue, and is passed on as is.
      if (!_settings.BotBehaviors.TryGetValue(botId.BotBehaviorId, out behavior)) {
        LogService.Warning(this, LogType.Emotions, "behavior with id {0} not found", botId.BotBehaviorId);
      }
      Player player = _gameFactory.CreatePlayer();
      var opponent = _gameFactory.CreatePlayer(botId);

      var settings = new CampaignBattleSettings(player, opponent, startMission.Area, botId.AISettings, behavior, missionModel, isTutorial);
      return settings;
    }

    private PvpBattleSettings CreateBattleSettings(PvpSearchCompleted pvpSearchCompleted) {
      var player = _gameFactory.CreatePlayer(pvpSearchCompleted.You);
      var opponent = _gameFactory.CreatePlayer(pvpSearchCompleted.Opponent);
      var battleSettings = new PvpBattleSettings(player, opponent, pvpSearchCompleted.Area) {
        Seed = pvpSearchCompleted.Seed,
        YourTurn = pvpSearchCompleted.FirstTurn,
        DefaultTimer = (float) pvpSearchCompleted.DefaultTurnTime.TotalSeconds,
        OpponentName = pvpSearchCompleted.Opponent.Name,
        OpponentScore = pvpSearchCompleted.Opponent.Score
      };
      // A bot opponent turns the PvP settings into AI settings. A random behavior marked ForPvp is
      // chosen, or null when there are none or no behaviors at all.
      if (pvpSearchCompleted.Opponent is PvpBotProfile) {
        BotBehavior behavior = null;
        if (_settings.BotBehaviors != null && _settings.BotBehaviors.Count > 0) {
          var pvpBehaviors = _settings.BotBehaviors.Values.Where(behavior1 => behavior1.ForPvp);
          var behaviors = pvpBehaviors as BotBehavior[] ?? pvpBehaviors.ToArray();
          // Unity's integer Random.Range excludes its upper bound, so the index lies in
          // 0..Length-1.
          behavior = behaviors.Length > 0 ? behaviors[UnityEngine.Random.Range(0, behaviors.Length)] : null;
        }
        // The wrapper is built from the plain settings and sets name and score again. The first
        // turn from the search result is replaced by a roll: Range(0, 100) gives 0..99 and only
        // 51..99 pass, so the player starts with a chance of 49 in 100.
        battleSettings = new PvpAiBattleSettings(battleSettings, behavior) {
          OpponentName = pvpSearchCompleted.Opponent.Name,
          OpponentScore = pvpSearchCompleted.Opponent.Score,
          YourTurn = UnityEngine.Random.Range(0, 100) > 50
        };
        LogService.Log(this, LogType.Game, "PVP ai--------------");
      }
      return battleSettings;
    }

    private void LoadAssetBundle(BaseBattleSettings battleSettings) {
      _assetManager.AddAssetForLoading(battleSettings.BattleBackground);
      AddPlayerAssetbundle(battleSettings.Player);
      AddPlayerAssetbundle(battleSettings.Opponent);
    }

    private void AddPlayerAssetbundle(Player player) {
      // Champion assets use the ua_ prefix when IsFromUnit is set and ca_ otherwise; the units'
      // own assets below use ui_ and ua_.
      string prefix = "ca_";
      if (player.Champion.IsFromUnit) {
        prefix = "ua_";
      }
      _assetManager.AddAssetForLoading(prefix + player.Champion.FullIdentifier);

      // ToList builds a fresh list, which LoadSkillAnimation then grows in place.
      LoadSkillAnimation(player.Champion.Skills.Select(skill => skill.Id).ToList());

      for (int i = 0; i < player.Units.Count; i++) {
        LoadUnitAssets(player.Units[i]);
      }
      for (int i = 0; i < player.Spells.Count; i++) {
        LoadSpellAssets(player.Spells[i]);
      }
    }

    private void LoadUnitAssets(GameUnit unit) {
      _assetManager.AddAssetForLoading("ui_" + unit.FullIdentifier);
      _assetManager.AddAssetForLoading("ua_" + unit.FullIdentifier);
      LoadSkillAnimation(unit.Skills.Select(skill => skill.Id).ToList());
    }

    private void LoadSpellAssets(GameSpell spell) {
      // A spell without a common animation id queues only its icon and the assets of its effects.
      if (!string.IsNullOrEmpty(spell.CommonAnimationId)) {
        _assetManager.AddAssetForLoading("ea_" + spell.CommonAnimationId);
      }
      _assetManager.AddAssetForLoading("si_" + spell.FullIdentifier);
      LoadEffectAnimation(spell.Effects);
      // Skills granted by the spell's effects go through the same closure as a unit's own skills.
      LoadSkillAnimation(GetInnerSkills(spell.Effects));
    }

    /// <summary>
    /// Expands the given ids breadth first. Each round gathers the skills granted by the effects of
    /// the ids found in the last round, drops ids already in skills, and appends the rest to
    /// skills, which is the caller's list. Example: start with [1]; skill 1 grants 2, skill 2
    /// grants 1 and 3, and skill 3 grants nothing. Round one adds 2. Round two yields [1,3] minus
    /// [1,2], which is [3]. Round three yields nothing and stops, leaving [1,2,3]. Each id in the
    /// final set then has its animations queued once.
    /// </summary>
    private void LoadSkillAnimation(List<int> skills) {
      List<int> newSkillsIds = skills;
      // Each round appends only ids not already in skills, and a round that adds none ends the
      // loop.
      while (newSkillsIds != null && newSkillsIds.Count > 0) {
        var newSkills = new List<int>();
        foreach (var skillId in newSkillsIds) {
          Skill skill;
          // Unknown ids are logged and skipped during expansion.
          if (!_settings.BaseSkills.TryGetValue(skillId, out skill)) {
            LogService.Error(this, LogType.Data, "skill with id '{0}' not found", skillId);
            continue;
          }
          newSkills.AddRange(GetInnerSkills(skill.SkillEffects));
        }
        newSkillsIds = newSkills.Distinct().Except(skills).ToList();
        skills.AddRange(newSkillsIds);
      }
      for (int i = 0; i < skills.Count; i++) {
        LoadSkillAnimation(skills[i]);
      }
    }

    private List<int> GetInnerSkills(List<BaseEffect> effects) {
      // Both add-skill effect kinds contribute their SkillId; positive ones come first, and
      // duplicates are kept.
      List<int> innerSkills = effects.Where(effect => effect.Type == EffectType.AddSkillPositiveId).Select(effect => ((AddSkillPositiveEffect) effect).SkillId).ToList();
      innerSkills.AddRange(effects.Where(effect => effect.Type == EffectType.AddSkillNegativeId).Select(effect => ((AddSkillNegativeEffect) effect).SkillId).ToList());
      return innerSkills;
    }

    private void LoadSkillAnimation(int skillId) {
      // Uses the indexer, so an id absent from BaseSkills throws KeyNotFoundException here.
      Skill skill = _settings.BaseSkills[skillId];
      if (!string.IsNullOrEmpty(skill.CommonAnimationId)) {
        _assetManager.AddAssetForLoading("ea_" + skill.CommonAnimationId);
      }
      LoadEffectAnimation(skill.SkillEffects);
    }

    private void LoadEffectAnimation(List<BaseEffect> effects) {
      for (int i = 0; i < effects.Count; i++) {
        BaseEffect effect = effects[i];
        string animationId;
        // Each effect contributes at most one animation: the default for its effect type, or its
        // own SpecialAnimationId; an empty result queues nothing.
        if (effect.UseDefaultAnimation) {
          animationId = EffectAnimationConstance.GetDefaulAnimation(effect.Type);
        } else {
          animationId = effect.SpecialAnimationId;
        }
        if(!string.IsNullOrEmpty(animationId)) {
          _assetManager.AddAssetForLoading("ea_" + animationId);
        }
      }
      // Card-creating effects produce cards whose assets must also be present. Each card is
      // rebuilt as a user spell or unit from the effect's data, turned into a game object by the
      // factory, and loaded like a deck card. Its own effects and skills can lead back into this
      // method.
      List<CreateSpellCardEffect> spllEffects = effects.Where(effect => effect.Type == EffectType.CreateSpellCard).Cast<CreateSpellCardEffect>().ToList();
      for (int i = 0; i < spllEffects.Count; i++) {
        UserSpell spell = new UserSpell {BaseId = spllEffects[i].Spell.Id, Evolve = spllEffects[i].Spell.Evolve};
        LoadSpellAssets(_gameFactory.CreateGameSpell(spell));
      }
      List<CreateSpellCardBossEffect> spellBossEffects = effects.Where(effect => effect.Type == EffectType.CreateSpellCardBoss).Cast<CreateSpellCardBossEffect>().ToList();
      // A boss spell-card effect holds a list of spells, each loaded the same way.
      for (int i = 0; i < spellBossEffects.Count; i++) {
        List<SpellGameItem> spellItems = spellBossEffects[i].Spells;
        for (int j = 0; j < spellItems.Count; j++) {
          UserSpell spell = new UserSpell {BaseId = spellItems[j].Id,Evolve = spellItems[j].Evolve};
          LoadSpellAssets(_gameFactory.CreateGameSpell(spell));
        }
      }
      List<CreateUnitCardEffect> units = effects.Where(effect => effect.Type == EffectType.CreateUnitCard).Cast<CreateUnitCardEffect>().ToList();
      for (int i = 0; i < units.Count; i++) {
        var unit = units[i].Unit;
        // The unit is rebuilt from the effect's stats so the factory can produce the GameUnit
        // whose identifier and skills name the assets.
        UserUnit user = new UserUnit {
          BaseId = unit.Id,
          Atk = unit.Atk, 
          Hp = unit.Hp, 
          Evolve = unit.Evolve, 
          Level = unit.Level,
          Rvv = unit.Rvv
        };
        var gameUnit = _gameFactory.CreateGameUnit(user);
        LoadUnitAssets(gameUnit);
      }
    }
  }
}
