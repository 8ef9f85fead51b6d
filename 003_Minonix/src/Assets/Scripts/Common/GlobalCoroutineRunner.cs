using Minonix.Client.Core.Singleton;
using UnityEngine;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// This class can instantiate coroutines independent from any scene and state of app
    /// </summary>
    public class GlobalCoroutineRunner : MonoSingleton<GlobalCoroutineRunner>
    {
        
    }
}
