/*
 * Builds a selectable grid of badge images. Init reads a file list from an image folder and
 * creates one BadgeImage child under the layout for each file. Each image gets its glow sprite
 * either by index from a glow folder's file list, or from one shared glow sprite. Two parallel
 * lists keep each image at the same index as its file name. Selection happens by click, by name or
 * at random, and always passes through ImageClickedHandler, which keeps a single image selected
 * and raises SelectionChanged with the file name. Dispose tears the grid down, and Init and
 * OnDestroy both call it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using JetBrains.Annotations;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.ClanBadges
{
	public class BadgeImagePicker : MonoBehaviour, IDisposable
	{
		[SerializeField, UsedImplicitly] private LayoutGroup _imagesLayout;

        public event Action<string> SelectionChanged;

		private readonly List<BadgeImage> _badgeImages = new List<BadgeImage>();
        private readonly List<string> _imageNames = new List<string>();

        private BadgeImage _selectedImage;

        public void Init(string imagesFolderPath, string glowFolderPath, string glowFilePath)
        {
            // Clears any grid from an earlier Init, so repeated calls replace the images instead
            // of adding to them.
            Dispose();

            var imageProcessingParamsFile = Common.HeroesAssetManager.Instance.GetAsset<TextAsset>(
                Path.Combine(imagesFolderPath, "filelist.txt"));
            var imageFiles = new List<string>();
            using (var sr = new StringReader(imageProcessingParamsFile.text))
            {
                string line;
                while ((line = sr.ReadLine()) != null)
                {
                    imageFiles.Add(line);
                }
            }

            var glowFiles = new List<string>();

            // A glow folder takes precedence over the single glow file. The shared sprite is
            // loaded only when no folder is given.
            Sprite singleGlowSprite = null;
            if (!string.IsNullOrEmpty(glowFolderPath))
            {
                var glowParamsFile = Common.HeroesAssetManager.Instance.GetAsset<TextAsset>(
                    Path.Combine(glowFolderPath, "filelist.txt"));
                using (var sr = new StringReader(glowParamsFile.text))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        glowFiles.Add(line);
                    }
                }
            }
            else if (!string.IsNullOrEmpty(glowFilePath))
            {
                singleGlowSprite = Common.HeroesAssetManager.Instance.GetAsset<Sprite>(glowFilePath);
            }

            for (int i = 0; i < imageFiles.Count; i++)
            {
                string imgFilePath, glowFilePath2;
                imgFilePath = imageFiles[i];
                // Glows pair with images by line position. For example, 10 images and 8 glow lines
                // leave the last two images without a glow, because the shared sprite is unused
                // when a folder is given.
                glowFilePath2 = i < glowFiles.Count ? glowFiles[i] : null;
                var imgSprite =
                    Common.HeroesAssetManager.Instance.GetAsset<Sprite>(Path.Combine(imagesFolderPath, imgFilePath));
                var glowSprite = !string.IsNullOrEmpty(glowFilePath2) && glowFolderPath != null
                    ? Common.HeroesAssetManager.Instance.GetAsset<Sprite>(Path.Combine(glowFolderPath, glowFilePath2))
                    : null;
                // The GameObject is named after the file name, which SelectImage uses to find it.
                var go = new GameObject(imgFilePath);
                var img = go.AddComponent<BadgeImage>();
                img.Init(imgSprite, glowSprite ?? singleGlowSprite);
                // Passing false keeps the child's local transform values so the layout group can
                // position it.
                go.transform.SetParent(_imagesLayout.transform, false);
                _badgeImages.Add(img);
                _imageNames.Add(imgFilePath);
                img.Clicked += ImageClickedHandler;
            }

        }

	    /// <summary>
	    /// Finds the image whose GameObject name equals imgName. An unknown name changes nothing
	    /// and raises no event.
	    /// </summary>
	    public void SelectImage(string imgName)
        {
            var img = _badgeImages.Find(badgeImg => badgeImg.name == imgName);
            if (img != null)
            {
                ImageClickedHandler(img);
            }
        }

        public void SetColor(Color color)
        {
            for (int i = 0; i < _badgeImages.Count; i++)
            {
                var badgeImage = _badgeImages[i];
                badgeImage.Color = color;
            }
        }

        public void SelectRandom()
        {
            // Random.Range with integers excludes the upper bound, so the index is valid while at
            // least one image exists.
            var index = UnityEngine.Random.Range(0, _badgeImages.Count);
            var img = _badgeImages[index];
            ImageClickedHandler(img);
        }

        /// <summary>
        /// Detaches handlers and empties both lists before destroying the layout's children. It
        /// walks from the last child down so the indices stay valid.
        /// </summary>
        public void Dispose()
	    {
            for (int i = 0; i < _badgeImages.Count; i++)
            {
                _badgeImages[i].Clicked -= ImageClickedHandler;
            }
	        _badgeImages.Clear();
	        _imageNames.Clear();
            for (var i = _imagesLayout.transform.childCount - 1; i >= 0; i--)
            {
                var child = _imagesLayout.transform.GetChild(i);
                Destroy(child.gameObject);
            }
	    }

        private void ImageClickedHandler(BadgeImage img)
        {
            // Selecting the already selected image does nothing, so SelectionChanged fires only on
            // a real change.
            if (img == _selectedImage) return;
            if (_selectedImage != null)
            {
                _selectedImage.SetSelected(false);
            }
            img.SetSelected(true);
            _selectedImage = img;

            // The image's index in _badgeImages is also its file name's index in _imageNames,
            // because Init adds to both lists together.
            var index = _badgeImages.IndexOf(img);
            var imgName = _imageNames[index];
            if (SelectionChanged != null)
            {
                SelectionChanged(imgName);
            }
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            Dispose();
        }
	}
}
