using System;
using System.Collections.Generic;
using Minonix.Client.Core;
using Motor.Model;
using Motor.Model.Effect;
using Motor.Protocol.Messages;
using Motor.Shared;
using Motor.Shared.Enums;

namespace Minonix.Client.Common.Models
{
	public class GameSpell
	{
		public readonly ObjectId Id;
		public readonly int BaseId;
        public readonly string Name;
        public readonly string FullIdentifier;
        public readonly string Identifier;
        public readonly ColorType ManaColor;
        public readonly List<BaseEffect> Effects;
        public readonly int EvolveIndex;
		public readonly string CommonAnimationId;
		public readonly bool MuteAnimationSound;

        public readonly string SoundId;

		public readonly List<SpellEvolve> Evolves;

		/// <summary>
		/// The user's evolve number is 1-based.
		/// </summary>
		public GameSpell(Spell baseSpell, UserSpell userSpell)
			: this(baseSpell, userSpell.Evolve, userSpell.Id)
		{
		}

		/// <summary>
		/// Sorts the shared base evolve list in place by Order, which affects every other holder of
		/// the same list, before Effects and FullIdentifier are read from the current evolve.
		/// </summary>
		public GameSpell(Spell baseSpell, int currentEvolve, ObjectId id)
		{
            Name = baseSpell.Name;
			Id = id;
			BaseId = baseSpell.Id;
			EvolveIndex = currentEvolve;
			Evolves = baseSpell.Evolves;
            ManaColor = baseSpell.ManaColor;
			Evolves = baseSpell.Evolves;
			Evolves.Sort((e1, e2) => e1.Order.CompareTo(e2.Order));
			Effects = CurrentEvolve.SpellEffects;
			FullIdentifier = CurrentEvolve.Identifier;
			Identifier = baseSpell.Identifier;
			CommonAnimationId = baseSpell.CommonAnimationId;
			MuteAnimationSound = baseSpell.MuteAnimationSound;
            SoundId = baseSpell.SoundId;
		}
        
        /// <summary>
        /// EvolveIndex is 1-based; 0 or a value past the count throws.
        /// </summary>
        public SpellEvolve CurrentEvolve
		{
			get
			{
				return Evolves[EvolveIndex - 1];
			}
		}

        /// <summary>
        /// True on the last evolve (EvolveIndex is 1-based).
        /// </summary>
        public bool IsMaxEvolve()
        {
            return EvolveIndex >= Evolves.Count;
        }

		public bool IsInDeck { get; set; }
		public bool Available { get; set; }
	    public string RarityType { get; set; }
		public int? Fragments { get; set; }

	}
}
