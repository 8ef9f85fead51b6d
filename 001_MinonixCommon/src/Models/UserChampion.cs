/*
 * Implements IUserChampion and adds Stats, Level and two deck-size fields; the copy constructor
 * takes the level as a separate argument.
 */
using Minonix.Common.Interfaces;
using Minonix.Common.Types;
using Minonix.Common.Models.Settings;

namespace Minonix.Common.Models
{
	public class UserChampion : IUserChampion
	{
		public UserChampion()
		{
			
		}

		/// <summary>
		/// Stats, UnitsDeckSize and SpellsDeckSize are not copied and stay at their defaults until
		/// set.
		/// </summary>
		public UserChampion(IUserChampion userChampion, LevelInfo level)
		{
			this.BaseId = userChampion.BaseId;
			this.Id = userChampion.Id;
			this.XP = userChampion.XP;
			this.Level = level;
			this.Deck = userChampion.Deck;
		}

		public int BaseId
		{
			get;
			set;
		}

		public string Id
		{
			get;
			set;
		}

		public int XP
		{
			get;
			set;
		}

		public Deck Deck
		{
			get;
			set;
		}

        public ChampionStats Stats
		{
			get;
			set;
		}

        public LevelInfo Level
		{
			get;
			set;
		}

		public int UnitsDeckSize
		{
			get;
			set;
		}

		public int SpellsDeckSize
		{
			get;
			set;
		}
	}
}
