using System;
using System.Collections.Generic;
using Minonix.Common.Models;
using Minonix.Common.Types;

namespace Minonix.Network.Responses
{
    /// <summary>
    /// Ответ сервера на запрос инициализации пользователя
    /// </summary>
    public class UserInitResponse : ResponseBase 
    {
        /// <summary>
        /// Full player state sent on initialisation.
        /// </summary>
        public override int Event
        {
            get { return Events.UserInit; }
        }

        /// <summary>
        /// Имя игрока
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Монет у пользователя
        /// </summary>
        public int Coins { get; set; }

        /// <summary>
        /// Кристаллов у пользователя
        /// </summary>
        public int Gems { get; set; }

        /// <summary>
        /// Пыли у пользователя
        /// </summary>
        public int Dust { get; set; }

        /// <summary>
        /// Энергия игрока
        /// </summary>
        public int Energy { get; set; }

        /// <summary>
        /// Максимальное колличество энергии для игрока
        /// </summary>
        public int MaxEnergy { get; set; }
        
        /// <summary>
        /// list of player\s units
        /// </summary>
        public List<UserUnit> Units { get; set; }
        
        /// <summary>
        /// list of player\s spells
        /// </summary>
        public List<UserSpell> Spells { get; set; }

        /// <summary>
        /// Faction artifact player are opened
        /// </summary>
        public Dictionary<int, int> Artifacts { get; set; }

        /// <summary>
        /// list of player\champions
        /// </summary>
        public List<UserChampion> Champions { get; set; }
        
        /// <summary>
        /// list of available missions
        /// </summary>
        public List<int> MissionIds { get; set; }

        /// <summary>
        /// list of completed missions (waves)
        /// </summary>
        public List<int> CompletedMissionIds { get; set; }

        /// <summary>
        /// Информация о пройденых целях
        /// </summary>
        public Dictionary<int, GoalStatusType> CompletedGoals { get; set; }

        /// <summary>
        /// время прошедшее после пополнения одной единицы энергии
        /// </summary>
        public double OneEnergyRechargeElapsedTime { get; set; }

        /// <summary>
        /// список выполненых недельных заметок
        /// </summary>
        public List<int> CompletedJourneys { get; set; }

        /// <summary>
        /// Информация о выполненых достижениях
        /// </summary>
        public Dictionary<int, GoalStatusType> CompletedAchievements { get; set; }
        /// <summary>
        /// Ids of completed events, kept as strings unlike the integer id lists above.
        /// </summary>
        public List<String> CompletedEvents { get; set; }

        /// <summary>
        /// Tutorial progress stored as an opaque string, matching TutorialProgressUpdateRequest.
        /// </summary>
        public string TutorialProgress { get; set; }
        /// <summary>
        /// Server clock used with OneEnergyRechargeElapsedTime to resume the energy timer.
        /// </summary>
        public double ServerUtcTime { get; set; }
    }
}
