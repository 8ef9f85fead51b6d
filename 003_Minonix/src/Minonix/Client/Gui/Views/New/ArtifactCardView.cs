/*
 * Card widget for one artifact. Init stores the artifact, starts an asynchronous icon load through
 * this card's own factory, and sets the texture and raises LoadAssetsSignal when the icon arrives.
 * It also sets the name key, the count text, whether the count shows, the locked overlay and both
 * rarity frame sprites. UpdateCount later reads the count again from the user's artifact table by
 * id. The factory is disposed in OnDestroy.
 */
using Minonix.Client.Gui.Widgets.tk2d.ScrollView;
using UnityEngine;
using JetBrains.Annotations;
using Scripts.Factory;
using Minonix.Client.Common.Models;
using Minonix.Client.Core;
using SmartLocalization.Editor;
using strange.extensions.signal.impl;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.New
{
    public class ArtifactCardView : BaseScrollViewItem
    {
        private readonly ArtifactFactory _artifactFactory;
        
        public GameArtifact Artifact
        {
            get;
            private set;
        }

        [SerializeField]
        [UsedImplicitly]
        private LocalizedText _nameTitle;
        
        [SerializeField]
        [UsedImplicitly]
        private Renderer _imageRenderer;
        
        [SerializeField]
        [UsedImplicitly]
        private Text _countTextText;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _countGameObject;
        
        [SerializeField]
        [UsedImplicitly]
        private tk2dBaseSprite _cardLeft;

        [SerializeField]
        [UsedImplicitly]
        private tk2dBaseSprite _cardRight;

        [SerializeField]
        [UsedImplicitly]
        private GameObject _lockedGameObject;

        public readonly Signal LoadAssetsSignal = new Signal();

        /// <summary>
        /// Runs when Unity creates the component, so each card gets its own factory.
        /// </summary>
        public ArtifactCardView()
        {
            _artifactFactory = new ArtifactFactory();
        }

        public void Init(GameArtifact artifact, bool showCount)
        {
            Artifact = artifact;

            // A null artifact leaves the widget as it was; UpdateCount needs Artifact to be set.
            if (artifact == null)
                return;

            _artifactFactory.GetArtifactIconAsynk(artifact.Identifier, texture =>
            {
                _imageRenderer.material.mainTexture = texture;

                // Listeners learn that the icon has loaded only after the texture is assigned.
                if (LoadAssetsSignal != null)
                {
                    LoadAssetsSignal.Dispatch();
                }
            });

            _nameTitle.UpdateValue("artifact_" + artifact.Identifier + "_name");
            _countTextText.text = Artifact.Count.ToString();
            _countGameObject.SetActive(showCount);

            // The overlay is optional; with the count shown, a count of 0 turns it on and any
            // other count turns it off, and with the count hidden it is left as it was.
            if (showCount && _lockedGameObject != null)
            {
                _lockedGameObject.SetActive(Artifact.Count == 0);
            }

            // The rarity is mapped to a type name, and both frame halves use the sprite
            // "artifact_" plus that name.
            string rarity = App.Instance.Settings.GetRarityType(Artifact.Rarity);
            _cardLeft.SetSprite("artifact_" + rarity);
            _cardRight.SetSprite("artifact_" + rarity);
        }

        public void UpdateCount()
        {
            // Takes the count from the user's data rather than from the artifact object, so the
            // card reflects purchases made since Init.
            Artifact.Count = App.Instance.UserInfo.Artifacts[Artifact.Id];

            _countTextText.text = Artifact.Count.ToString();
            if (_lockedGameObject != null)
            {
                _lockedGameObject.SetActive(Artifact.Count == 0);
            }
        }

        [UsedImplicitly]
        private void OnDestroy()
        {
            _artifactFactory.Dispose();
        }
    }
}
