/*
 * Common model for elements shown in icon views. Every property is settable, and the subclasses
 * fill them in from their own game objects when they are constructed.
 */
namespace Gui.Views.Elements.Domain
{
  using Motor.Shared;
  using Motor.Shared.Enums;

  public abstract class ElementData
  {
    protected ElementData()
    {
    }

    public ObjectId ObjectId { get; set; }

    public int Id { get; set; }

    public string Identifier { get; set; }

    public int EvolveId { get; set; }

    public string EvolveIdentifier { get; set; }

    public int Rarity { get; set; }

    public string RarityType { get; set; }

    public string Name { get; set; }

    public int ManaCost { get; set; }

    public ColorType ColorType { get; set; }
  }
}
