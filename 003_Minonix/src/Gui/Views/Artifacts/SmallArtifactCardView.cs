/*
 * Small artifact icon built on the generic small-element view. After the base applies the
 * ArtifactData, it asks its own factory for the icon by identifier and puts the texture on the
 * image material, but only when an Image is assigned. The factory is disposed on destroy.
 */
using Gui.Views.Elements;
using Gui.Views.Elements.Domain;
using JetBrains.Annotations;
using Scripts.Factory;
using UnityEngine;

namespace Gui.Views.Artifacts
{
	public sealed class SmallArtifactCardView : SmallElementIconView<SmallArtifactCardView, ArtifactData>
	{
		private readonly ArtifactFactory _artifactFactory;

		public SmallArtifactCardView()
		{
			_artifactFactory = new ArtifactFactory();
		}

		protected override SmallArtifactCardView View
		{
			get { return this; }
		}

		protected override void OnApplyData(ArtifactData model)
		{
			base.OnApplyData(model);

			if (Image != null)
			{
				_artifactFactory.GetArtifactIconAsynk(model.Identifier, (texture) =>
				{
					Image.material.mainTexture = texture;
				});
			}
		}

		[UsedImplicitly]
		private void OnDestroy()
		{
			_artifactFactory.Dispose();
		}
	}
}
