/*
 * Copies a DesignModel into the app settings. Game settings, units and champions are assigned by
 * reference. Spells and skills are rebuilt into the settings' dictionaries keyed by id, and each
 * unit's and spell's evolves are sorted by Order.
 */
using System;
using Minonix.Client.Core;
using Motor.Model;
using UnityEngine;
using Logger = Minonix.Utils.Logger.LogService;

namespace Minonix.Client.Battle.MissionTest
{
    public static class DesignModelExt
    {
        public static void Process(this DesignModel designModel)
        {
            App app = App.Instance;
            ISettings settings = app.Settings;

            settings.GameSettings = designModel.GameSettings;
            settings.BaseUnits = designModel.Units;
            foreach (var kvp in settings.BaseUnits)
                kvp.Value.Evolves.Sort((m1, m2) => m1.Order.CompareTo(m2.Order));

            settings.BaseChampions = designModel.Champions;

            // The maps are cleared first so a repeated call leaves no stale entries. A null list
            // leaves its map empty, and a duplicate id makes Add throw.
            settings.BaseSpells.Clear();
            if (designModel.Spells != null)
            {
                foreach (var spell in designModel.Spells)
                {
                    spell.Evolves.Sort((m1, m2) => m1.Order.CompareTo(m2.Order));
                    settings.BaseSpells.Add(spell.Id, spell);
                }
            }

            settings.BaseSkills.Clear();
            if (designModel.Skills != null)
            {
                foreach (var skill in designModel.Skills)
                    settings.BaseSkills.Add(skill.Id, skill);
            }
        }
    }
}
