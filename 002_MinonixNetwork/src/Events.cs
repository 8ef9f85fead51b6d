/*
 * Defines the integer event codes used by the request and response classes, and a static lookup
 * that turns a code back into its constant's name. EventsHelper.Initialize must run before
 * GetNameFor can return names: it reads the public static constant fields of the given type
 * through reflection and fills one shared dictionary from value to field name. Until then, and for
 * any code with no matching constant, GetNameFor returns the number as text.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Minonix.Network
{
    /// <summary>
    /// Each constant is the code a message class returns from its Event property and, for requests,
    /// also passes to its NetworkEvent attribute. Values run from 1 to 49 with no constant for 10,
    /// and no two constants share a value, which EventsHelper needs because it keys its dictionary
    /// by value.
    /// </summary>
    public class Events
    {
        public const int Error = 1;

        /// <summary>
		/// Аутентификация с токеном
        /// </summary>
        public const int UserAuthenticate = 2;

        /// <summary>
		/// Инициализация и получение всей информации о пользователе
        /// </summary>
        public const int UserInit = 3;
		public const int UserName = 4;

        /// <summary>
		/// Запрос на обновление пользователя
        /// </summary>
        public const int UserUpdate = 5;
        public const int LobbyInit = 6;
        public const int UserLevel = 7;
        public const int BattleStart = 8;
        public const int BattleFinish = 9;
        public const int UnitUpgrade = 11;
        public const int UnitEvolve = 12;
        public const int GetUserUnit = 13;
        public const int ObeliskDraw = 14;
        public const int ChampionUpgrade = 15;
        public const int ChampionOpened = 16;
        public const int DeckUpdate = 17;
        public const int UserLevelUpdate = 18;
        public const int ArtifactSell = 19;
        public const int SpellSell = 20;
        public const int BuyGems = 21;
        public const int BuyCoins = 22;
        public const int EnergyRefill = 23;
        public const int EnergyCost = 24;
        public const int BuyItems = 25;
        public const int TestMission = 26;
        public const int DailyReward = 27;
        public const int EventReward = 28;
        public const int GoalAchieved = 29;
        public const int GoalRewardCollect = 30;
		public const int AchievementCompleted = 31;
		public const int AchievementRewardCollect = 32;
		public const int EventGoalAchieved = 33;
		public const int EventGoalRewardCollect = 34;
        public const int SessionClosed = 35;
        public const int TryKick = 36;
        public const int WaitUser = 37;

		/// <summary>
		/// Запрос на линкование временного Id устройства с постоянным
		/// </summary>
		public const int BindDevice = 38;

		public const int TutorialProgressUpdate = 39;
		public const int CompleteTutorial = 40;
        public const int BeginTransaction = 41;
        public const int CompleteTransaction = 42;
		/// <summary>
		/// Инициализация приложения
		/// </summary>
		public const int AppUpdate = 43;
        /// <summary>
        /// Покупка арфифактов для коллекции
        /// </summary>
        public const int ArtifactBuy = 44;

		/// <summary>
		/// Запрос на закрытие сессии
		/// </summary>
		public const int TryKickPush = 45;
		/// <summary>
		/// Разрешено ли еще одно подключение
		/// </summary>
		public const int ConcurrentConnectionPush = 46;
		
		/// <summary>
		/// Получение информации о рандомном наборе наград
		/// </summary>
		public const int MissionRewardInfo = 47;

        /// <summary>
        /// Покупка кристаллов
        /// </summary>
        public const int DustBuy = 48;

		/// <summary>
		/// Пинг
		/// </summary>
		public const int UserPing = 49;
    }

    public static class EventsHelper
    {
        /// <summary>
        /// One dictionary for the whole process, keyed by constant value; each Initialize call
        /// replaces its contents, so the last type passed decides what GetNameFor returns.
        /// </summary>
        private static readonly Dictionary<int, string> _constants = new Dictionary<int, string>();
		
        /// <summary>
        /// Only public static fields are read; FlattenHierarchy also pulls in public static
        /// constants declared on base classes of the given type.
        /// </summary>
        private static void GetConstants(Type type)
        {
            FieldInfo[] fields = type.GetFields(
                BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy);

            foreach (FieldInfo t in fields)
            {
                // IsLiteral together with not IsInitOnly keeps const fields and skips static
                // readonly ones. Add throws if two constants share a value, and the entries added
                // before it stay in the dictionary.
                if (t.IsLiteral && !t.IsInitOnly)
                    _constants.Add(Convert.ToInt32(t.GetRawConstantValue()), t.Name);
            }
        }

        public static void Initialize(Type type)
        {
            // Clearing first lets Initialize run more than once without Add throwing on keys left
            // from the earlier call.
            if (_constants.Count > 0)
            {
                _constants.Clear();
            }
            GetConstants(type);
        }

        /// <summary>
        /// After Initialize(typeof(Events)), 9 gives "BattleFinish", while 10 has no constant and
        /// comes back as "10".
        /// </summary>
        public static string GetNameFor(int value)
        {
	        string name;
			if (_constants.TryGetValue(value, out name))
				return name;
			
            return value.ToString();
        }
    }
}
