/*
 * Element model built from an Artifact. Name and ManaCost are not set here, so they keep their
 * defaults of null and 0.
 */
namespace Gui.Views.Elements.Domain
{
  using Motor.Model;

  public sealed class ArtifactData : ElementData
  {
    public ArtifactData(Artifact artifact)
    {
      Identifier = artifact.Identifier;
      RequiredVotes = artifact.RequiredVotes;

      Rarity = artifact.Rarity;
      RarityType = Common.Models.Extensions.ArtifactExtensions.GetRarityType(artifact);
    }

    public int RequiredVotes { get; set; }
  }
}
