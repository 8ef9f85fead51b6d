using System.Collections.Generic;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Components
{
    /// <summary>
    /// Button that steps through BackSprites on each tap, showing the current one as its
    /// background; CurrentIndex tells which is shown.
    /// </summary>
    public class HeroesChangeBgButton : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIItem _uiItem;

        [SerializeField]
        private tk2dBaseSprite _background;

        public List<string> BackSprites = new List<string>();

        public int CurrentIndex { get; private set; }

        private void OnEnable()
        {
            _uiItem.OnClick += OnClick;
        }

        private void OnDisable()
        {
            _uiItem.OnClick -= OnClick;
        }

        private void OnClick()
        {
            if (BackSprites.Count == 0)
            {
                return;
            }
            CurrentIndex = (CurrentIndex + 1) % BackSprites.Count;
            _background.SetSprite(BackSprites[CurrentIndex]);
        }
    }
}
