using UnityEngine;

namespace Minonix.Client.Common
{
    /// <summary>
    /// Full-screen "waiting for the server" overlay kept as a single static instance across scenes.
    /// </summary>
    public class NetworkLoading : MonoBehaviour
    {
        private const string PrefabPath = "Prefabs/NetworkLoading";
        private static NetworkLoading _instance;

        public static void Show()
        {
            if (_instance == null)
            {
                _instance = Instantiate(Resources.Load<NetworkLoading>(PrefabPath));
                DontDestroyOnLoad(_instance.gameObject);
            }
            _instance.gameObject.SetActive(true);
        }

        public static void Hide()
        {
            if (_instance != null)
            {
                _instance.gameObject.SetActive(false);
            }
        }
    }
}
