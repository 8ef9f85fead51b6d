using Minonix.Client.Scripts.Core.Services;
using UnityEngine;

namespace Minonix.Client.Core
{
    public static class GameObjectExtensions
    {
        /// <summary>
        /// Puts the object and everything below it on the layer (ViewUtil.SetLayerRecursively).
        /// </summary>
        public static void SetLayerRecursively(this GameObject gameObject, int layer)
        {
            ViewUtil.SetLayerRecursively(gameObject, layer);
        }
    }
}
