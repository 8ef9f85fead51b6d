/*
 * Declares the console as a MonoSingleton tagged with a prefab path; its Initialize method has an
 * empty body.
 */
using UnityEngine;

using Minonix.Client.Core.Singleton;

namespace Braredex.Console
{
    [SingletonPrefab("Prefabs/Console/Console")]
    public class UnityConsole : MonoSingleton<UnityConsole>
    {
        public void Initialize()
        {
            
        }

    }
}
