using System;
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard.SetEditor
{
    /// <summary>
    /// The set editor's picture of each stone colour and type, set in the inspector.
    /// </summary>
    public class StonesImagesConfig : MonoBehaviour
    {
        [Serializable]
        public class StoneImage
        {
            public StoneColor Color;
            public StoneType Type;
            public Texture Texture;
        }

        [SerializeField]
        private StoneImage[] _images = new StoneImage[0];

        public static StonesImagesConfig Instance { get; private set; }

        /// <summary>
        /// Null when no picture is set for the pair.
        /// </summary>
        public Texture GetTexture(StoneColor color, StoneType type)
        {
            var image = Array.Find(_images, e => e.Color == color && e.Type == type);
            return image != null ? image.Texture : null;
        }

        private void Awake()
        {
            Instance = this;
        }
    }
}
