/*
 * Prepares a mission test: stores the response on App, sets or clears the tutorial stone board,
 * and points the asset bundle manager at the response's asset URL. It then queues every bundle the
 * battle can use. These come from the background, the player's champion, the player's field, hand
 * and deck units and spells, and, for each mission wave, the enemy champion and that wave's units
 * and spells. Root is assigned before any AddAssetForLoading call here.
 */
using Minonix.Client.Core;
using Minonix.Network;
using Minonix.Network.Responses;
using UnityEngine;
using Heroes.Client.Data;
using Minonix.Client.Common;
using Newtonsoft.Json;
using Minonix.Client.SphereFieldSetEditor;
using Minonix.Common.Models;
using HeroesOfPuzzleStone;

namespace Minonix.Client.Network.Handlers
{
    public class MissionTestHandler : BaseHandler<MissionTestResponse>
    {
        protected override void Process(MissionTestResponse message)
        {
            Debug.Log("MissionTestHandler");
            App.MissionTestResponse = message;
            // App.StonesBoardSet is rewritten on every test. It is deserialized from
            // StonesConfiguration only in tutorial mode with a non-empty configuration; otherwise
            // it is set to null, so an earlier board isn't reused. StoneBoardManager.Start builds
            // its grid from this value when it is not null.
            if (App.MissionTestResponse.IsTutorialMode && !string.IsNullOrEmpty(message.StonesConfiguration))
            {
                App.StonesBoardSet = JsonConvert.DeserializeObject<StonesBoardSet>(message.StonesConfiguration);
            }
            else
            {
                App.StonesBoardSet = null;
            }
            App.AssetsUrl = message.AssetsUrl;
            // Root takes the same URL as App.AssetsUrl before any bundle below is queued.
            AssetBundleManager<HeroesAssetBundle>.Instance.Root = message.AssetsUrl;
            Debug.Log("App.AssetsUrl: " + App.AssetsUrl);
            
            // A null AreaId falls back to "1"; the resulting id is both the stored background and
            // the name of the bundle queued for it.
            App.BattleBackground = message.AreaId??"1";
            AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(App.BattleBackground);
            Debug.Log("area id: " + App.BattleBackground);

            // The player's champion bundle is named by its base champion's Identifier converted to
            // string.
            var playerHeroId = App.GetBaseChampion(message.User.Champion.BaseId).Identifier.ToString();
            AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(playerHeroId);
            Debug.Log("player hero id: " + playerHeroId);
            
            // Each player list may be null and is then skipped. In FieldUnits a null entry is also
            // skipped. In every unit list, a unit for which GetUnitId returns null is skipped
            // without a log; otherwise its id is queued and logged.
            if (message.User.FieldUnits != null)
            {
                for (var i = 0; i < message.User.FieldUnits.Count; i++)
                {
                    var unit = message.User.FieldUnits[i];
                    if (unit == null) continue;
                    var id = App.GetUnitId(unit.BaseId, unit.Evolve);
                    if(id == null) continue;
                    AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(id);
                    Debug.Log("player guardian id: " + id);
                }
            }
            
            if (message.User.HandUnits != null)
            {
                for (var i = 0; i < message.User.HandUnits.Count; i++)
                {
                    var unit = message.User.HandUnits[i];
                    var id = App.GetUnitId(unit.BaseId, unit.Evolve);
                    if(id == null) continue;
                    AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(id);
                    Debug.Log("player guardian id: " + id);
                }
            }
            
            if (message.User.Units != null)
            {
                for (var i = 0; i < message.User.Units.Count; i++)
                {
                    var unit = message.User.Units[i];
                    var id = App.GetUnitId(unit.BaseId, unit.Evolve);
                    if(id == null) continue;
                    AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(id);
                    Debug.Log("player guardian id: " + id);
                }
            }
            
            // Spells are resolved by BaseId through GetSpellById; a null result is skipped,
            // otherwise the bundle named by the spell's Identifier is queued.
            if (message.User.HandSpells != null)
            {
                for (var i = 0; i < message.User.HandSpells.Count; i++)
                {
                    var spell = App.GetSpellById(message.User.HandSpells[i].BaseId);
                    if(spell == null)continue;
                    Debug.Log("player spell id: " + spell.Identifier);
                    AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(spell.Identifier);
                }
            }
            
            if (message.User.Spells != null)
            {
                for (var i = 0; i < message.User.Spells.Count; i++)
                {
                    var spell = App.GetSpellById(message.User.Spells[i].BaseId);
                    if(spell == null)continue;
                    Debug.Log("player spell id: " + spell.Identifier);
                    AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(spell.Identifier);
                }
            }

            // Each wave queues its enemy champion art id, then walks its units and spells with the
            // same null handling as the player's lists. A unit or spell found on both sides, or in
            // several lists, is passed to AddAssetForLoading once per occurrence.
            for (var i = 0; i < message.MissionWaves.Count; i++)
            {
                var wave = message.MissionWaves[i];
                var enemyHeroId = App.GetEnemyChampionArtId(wave.Champion);
                AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(enemyHeroId);
                Debug.Log("enemy hero id: "+ enemyHeroId);

                if (wave.FieldUnits != null)
                {
                    for (var j = 0; j < wave.FieldUnits.Count; j++)
                    {
                        var unit = wave.FieldUnits[j];
                        if (unit == null) continue;
                        var id = App.GetUnitId(unit.BaseId, unit.Evolve);
                        if(id == null) continue;
                        AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(id);
                        Debug.Log("enemy guardian id: " + id);
                    }
                }
                
                if (wave.HandUnits != null)
                {
                    for (var j = 0; j < wave.HandUnits.Count; j++)
                    {
                        var unit = wave.HandUnits[j];
                        var id = App.GetUnitId(unit.BaseId, unit.Evolve);
                        if(id == null) continue;
                        AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(id);
                        Debug.Log("enemy guardian id: " + id);
                    }
                }
                
                if (wave.Units != null)
                {
                    for (var j = 0; j < wave.Units.Count; j++)
                    {
                        var unit = wave.Units[j];
                        var id = App.GetUnitId(unit.BaseId, unit.Evolve);
                        if(id == null) continue;
                        AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(id);
                        Debug.Log("enemy guardian id: " + id);
                    }
                }
                
                if (wave.HandSpells != null)
                {
                    for (var j = 0; j < wave.HandSpells.Count; j++)
                    {
                        var spell = App.GetSpellById(wave.HandSpells[j].BaseId);
                        if(spell == null)continue;
                        Debug.Log("enemy spell id: " + spell.Identifier);
                        AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(spell.Identifier);
                    }
                }
                
                if (wave.Spells != null)
                {
                    for (var j = 0; j < wave.Spells.Count; j++)
                    {
                        var spell = App.GetSpellById(wave.Spells[j].BaseId);
                        if(spell == null)continue;
                        Debug.Log("enemy spell id: " + spell.Identifier);
                        AssetBundleManager<HeroesAssetBundle>.Instance.AddAssetForLoading(spell.Identifier);
                    }
                }
            }
        }
    }
}
