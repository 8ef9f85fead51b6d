/*
 * Extension helpers for GameSpell evolves: a max-evolve test, a description key for the current
 * evolve, and lookups of an evolve by its Order.
 */
using System.Collections.Generic;
using Minonix.Client.Common.Models;
using Minonix.Utils;
using Motor.Model;

namespace Minonix.Client.Battle
{
    public static class SpellExt
    {
        public static bool IsMaxEvolve(this GameSpell gameSpell)
        {
            if (gameSpell == null)
            {
                return false;
            }

            // An empty Evolves list makes the index -1, and the list indexer throws.
            return gameSpell.CurrentEvolve == gameSpell.Evolves[gameSpell.Evolves.Count - 1];
        }

        public static string GetCurrentEvolveDesc(this GameSpell gameSpell)
        {
            // The key joins spell, the Identifier, the EvolveIndex and desc with underscores
            // between them.
            return "spell_" + gameSpell.Identifier + "_" + gameSpell.EvolveIndex + "_desc";
        }

        public static SpellEvolve GetNextEvolve(this GameSpell gameSpell)
        {
            return GetEvolve(gameSpell, gameSpell.EvolveIndex + 1);
        }

        public static SpellEvolve GetEvolve(this GameSpell gameSpell, int order)
        {
            return GetEvolve(gameSpell.Evolves, order);
        }

        public static SpellEvolve GetEvolve(this List<SpellEvolve> spells, int order)
        {
            // Find returns the element type's default when no evolve has that Order.
            return spells.Find(e => e.Order == order);
        }
    }
}
