using UnityEngine;

namespace Minonix.Client.Scripts.Core.Services
{
    public static class ViewUtil
    {
        /// <summary>
        /// Puts the object and everything below it on the layer, e.g. to draw it with the UI camera.
        /// </summary>
        public static void SetLayerRecursively(GameObject obj, int layer)
        {
            obj.layer = layer;
            foreach (Transform child in obj.transform)
            {
                SetLayerRecursively(child.gameObject, layer);
            }
        }
    }
}
