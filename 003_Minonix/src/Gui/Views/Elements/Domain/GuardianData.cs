/*
 * Element model for a guardian, copied once from a GameUnit when it is constructed. Rarity and
 * mana cost come from the unit's current evolve, and Level, Attack and Health are added to the
 * base fields.
 */
namespace Gui.Views.Elements.Domain
{
  using Minonix.Client.Common.Models;

  public sealed class GuardianData : ElementData
  {
    public GuardianData(GameUnit unit)
    {
      EvolveId = unit.EvolveIndex;
      EvolveIdentifier = unit.CurrentEvolve.Identifier;
      Id = unit.Identifier;
      ObjectId = unit.Id;
      Level = unit.Level;
      Rarity = unit.CurrentEvolve.Rarity;
      RarityType = unit.RarityType;
      Name = unit.Name;
      // The mana cost shown for a guardian is the RessurectionCost of its current evolve.
      ManaCost = unit.CurrentEvolve.RessurectionCost;
      ColorType = unit.Color;

      Attack = unit.Atk;
      Health = unit.Hp;
    }

    public int Level { get; set; }

    public int Attack { get; set; }

    public int Health { get; set; }
  }
}
