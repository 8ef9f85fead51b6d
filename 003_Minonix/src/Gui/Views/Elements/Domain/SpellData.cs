/*
 * Element model for a spell, copied once from a GameSpell when it is constructed. Rarity and mana
 * cost come from the spell's current evolve.
 */
namespace Gui.Views.Elements.Domain
{
  using Minonix.Client.Common.Models;

  public sealed class SpellData : ElementData
  {
    public SpellData(GameSpell spell)
    {
      EvolveId = spell.EvolveIndex;
      EvolveIdentifier = spell.FullIdentifier;

      // Id takes the spell's BaseId, while Identifier keeps the string identifier that the spell
      // name and description keys use.
      Id = spell.BaseId;
      Identifier = spell.Identifier;
      ObjectId = spell.Id;

      Rarity = spell.CurrentEvolve.Rarity;
      RarityType = spell.RarityType;

      Name = spell.Name;
      ManaCost = spell.CurrentEvolve.ManaCost;
      ColorType = spell.ManaColor;
    }
  }
}
