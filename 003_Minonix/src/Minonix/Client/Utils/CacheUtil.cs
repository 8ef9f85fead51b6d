using System.Collections.Generic;
using System.Linq;
using Minonix.Client.Common;
using UnityEngine;

namespace Minonix.Client.Utils
{
    /// <summary>
    /// Ids of cards not seen yet, per category, kept on the device (PlayerPrefs key
    /// "NewCards" + category, ids separated by commas).
    /// </summary>
    public static class CacheUtil
    {
        private const char Separator = ',';

        public static bool IsNewCard(string cardId, string type)
        {
            return Load(type).Contains(cardId);
        }

        public static void SaveToCacheNewCard(string cardId, string type)
        {
            var ids = Load(type);
            if (ids.Contains(cardId))
            {
                return;
            }
            ids.Add(cardId);
            Save(type, ids);
        }

        public static void RemoveCardIdFromCache(string cardId, string type)
        {
            var ids = Load(type);
            if (ids.Remove(cardId))
            {
                Save(type, ids);
            }
        }

        public static int GetCount(string type)
        {
            return Load(type).Count;
        }

        private static List<string> Load(string type)
        {
            return PlayerPrefs.GetString(PlayerPrefsKeys.NewCards + type, string.Empty)
                .Split(Separator).Where(id => id.Length > 0).ToList();
        }

        private static void Save(string type, List<string> ids)
        {
            PlayerPrefs.SetString(PlayerPrefsKeys.NewCards + type, string.Join(Separator.ToString(), ids));
            PlayerPrefs.Save();
        }
    }
}
