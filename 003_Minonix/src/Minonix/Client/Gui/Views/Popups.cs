/*
 * Publishes the serialized popup background object through a static property, set when this
 * component wakes.
 */
using Minonix.Client.Common;
using UnityEngine;

namespace Minonix.Client.Gui.Views
{
    internal class Popups : MonoBehaviour
    {
        [SerializeField, Space(20f)]
        private GameObject _background;

        public static GameObject Background { get; private set; }

        public void Awake()
        {
            Background = _background;
        }
    }
}
