/*
 * Fills one artifact card from an Artifact model, using an icon factory that the view creates in
 * its constructor and disposes when it is destroyed.
 */
using Common.Models.Extensions;
using JetBrains.Annotations;
using Motor.Model;
using Scripts.Factory;
using SmartLocalization.Editor;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Gui.Views.Artifacts
{
	public sealed class ArtifactCardView: View
	{
		private readonly ArtifactFactory _artifactFactory;

		public ArtifactCardView()
			: base()
		{
			_artifactFactory = new ArtifactFactory();
		}

		[SerializeField, UsedImplicitly]
		private LocalizedText _nameTitle;

		[SerializeField, UsedImplicitly]
		private Renderer _imageRenderer;

		[SerializeField, UsedImplicitly]
		private tk2dBaseSprite _cardLeft;

		[SerializeField, UsedImplicitly]
		private tk2dBaseSprite _cardRight;

		public void ApplyModel(Artifact artifact)
		{
			if (artifact == null)
			{
				return;
			}

			// The texture is assigned inside the callback, so the image changes whenever the
			// factory delivers it, which may be after ApplyModel has returned.
			_artifactFactory.GetArtifactIconAsynk(artifact.Identifier, (texture) =>
			{
				_imageRenderer.material.mainTexture = texture;
			});

			_nameTitle.UpdateValue("artifact_" + artifact.Identifier + "_name");
			
			// Both edges get the same rarity-based sprite name, so the left and right sides of the
			// card always match.
			_cardLeft.SetSprite("artifact_" + artifact.GetRarityType());
			_cardRight.SetSprite("artifact_" + artifact.GetRarityType());
		}

		protected override void OnDestroy()
		{
			_artifactFactory.Dispose();

			base.OnDestroy();
		}
	}
}
