using System.Collections.Generic;
using Minonix.Common.Models;
using Minonix.Common.Models.Settings;

namespace Minonix.Network.Responses
{
	/// <summary>
	/// Ответ сервера на запрос для инициализации активности Lobby
	/// </summary>
	public class LobbyInitResponse : ResponseBase {
		public override int Event {
			get {
				// Namespace is written out because the Events property below hides the Events
				// class inside this type.
				return Minonix.Network.Events.LobbyInit;
			}
		}

        /// <summary>
        /// Settings of game.
        /// Config file.
        /// </summary>
		public GameSettings GameSettings { get; set; }

        /// <summary>
        /// Units Dictionary
        /// </summary>
        public Dictionary<int, Unit> Units { get; set; }
		
		/// <summary>
		/// Champion templates keyed by champion id.
		/// </summary>
		public Dictionary<int,Champion> Champions { get; set; }

        /// <summary>
        /// obelisk sigils
        /// </summary>
        public List<Obelisk> Obelisks { get; set; }

        /// <summary>
        /// Spell definitions for the game.
        /// </summary>
        public List<Spell> Spells { get; set; } 

        /// <summary>
        /// Battle skills
        /// </summary>
        public List<Skill> Skills { get; set; } 

        /// <summary>
        /// Info about game goals
        /// </summary>
        public Dictionary<int, Campaign> Campaigns { get; set; } 
        /// <summary>
        /// Mission definitions keyed by mission id.
        /// </summary>
        public Dictionary<int, Mission> Missions { get; set; }

        /// <summary>
        /// To buys items
        /// </summary>
        public List<PaymentItem> PaymentItems { get; set; }

        /// <summary>
        /// Costs of units evolving and upgrading
        /// </summary>
        public List<EvolveCost> EvolveCosts { get; set; }

        /// <summary>
        /// content for journey
        /// </summary>
        public List<Journey> Journeys { get; set; }

        /// <summary>
        /// content for achievements
        /// </summary>
        public List<Achievement> Achievements { get; set; }
        /// <summary>
        /// This property shadows the Events class name within LobbyInitResponse.
        /// </summary>
        public List<Event> Events { get; set; }

        /// <summary>
        /// Artifact definitions for the collection.
        /// </summary>
        public List<Artifact> Artifacts { get; set; }
	}
}
