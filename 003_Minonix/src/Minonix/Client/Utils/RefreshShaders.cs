using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Minonix.Client.Utils
{
    public class RefreshShaders : MonoBehaviour
    {
        private bool _isRefresh;

        public static void RefreshAllShaders()
        {
        }
    }

    /// <summary>
    /// Loaded resources keyed first by section name, then by object name.
    /// </summary>
    public static class ResourcesCache
    {
        private static readonly Dictionary<string, Dictionary<string, Object>> _objectDictionary =
            new Dictionary<string, Dictionary<string, Object>>();

        public static void CacheSection(string path, string section)
        {
            CacheSection<Object>(path, section);
        }

        public static void CacheSection<T>(string path, string section) where T : Object
        {
            var objects = Resources.LoadAll<T>(path);
            // A section that already exists is kept unchanged; a later call with another path adds
            // nothing to it.
            if (_objectDictionary.ContainsKey(section))
            {
                return;
            }

            _objectDictionary.Add(section, new Dictionary<string, Object>());

            for (int i = 0; i < objects.Count(); i++)
            {
                // Add throws if two objects under the path share a name.
                _objectDictionary[section].Add(objects[i].name, objects[i]);
            }
        }

        public static Object GetObject(string section, string namePrefab)
        {
            return GetObject<Object>(section, namePrefab);
        }

        public static T GetObject<T>(string section, string namePrefab) where T : Object
        {
            if (_objectDictionary.ContainsKey(section) && _objectDictionary[section].ContainsKey(namePrefab))
            {
                // A stored object that is not a T gives null.
                return _objectDictionary[section][namePrefab] as T;
            }

            // A missing name falls back to the section's "DefaultObject" entry. An unknown
            // section, or a section without that entry, throws KeyNotFoundException.
            return _objectDictionary[section]["DefaultObject"] as T;
        }

        /// <summary>
        /// Unlike GetObject, this applies no DefaultObject fallback.
        /// </summary>
        public static bool FindObject(string section, string namePrefab)
        {
            if (_objectDictionary.ContainsKey(section) && _objectDictionary[section].ContainsKey(namePrefab))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An unknown section throws KeyNotFoundException.
        /// </summary>
        public static Dictionary<string, Object> GetAllObjects(string section)
        {
            if (_objectDictionary.ContainsKey(section))
            {
                return _objectDictionary[section];
            }
            return _objectDictionary[section];
        }

        /// <summary>
        /// The emptied section keeps its key, so CacheSection returns early for it until Clean()
        /// removes all sections.
        /// </summary>
        public static void Clean(string section)
        {
            if (_objectDictionary.ContainsKey(section))
            {
                _objectDictionary[section].Clear();
            }
        }

        public static void Clean()
        {
            _objectDictionary.Clear();
        }
    }
}
