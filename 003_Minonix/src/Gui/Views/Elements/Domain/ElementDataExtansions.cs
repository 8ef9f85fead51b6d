/*
 * Builds sprite names and localization keys from element data by plain string concatenation.
 */
namespace Gui.Views.Elements.Domain
{
  public static class ElementDataExtansions
  {
    public static string GetManaSpriteName(this ElementData data)
    {
      // Only the first letter of the lowercased ColorType name is appended, so a color whose name
      // starts with G gives "new_mana_g". Two colors that share a first letter map to the same
      // sprite.
      return "new_mana_" + data.ColorType.ToString().ToLower()[0];
    }

    public static string GetOrnamentSpriteName(this GuardianData data)
    {
      return "guard_ornament_" + data.ColorType.ToString().ToLower()[0];
    }

    public static string GetOrnamentSpriteName(this SpellData data)
    {
      return "spell_ornament_" + data.ColorType.ToString().ToLower()[0];
    }

    public static string GetCardSpriteName(this GuardianData data)
    {
      return "guard_" + data.RarityType;
    }

    public static string GetLevelSpriteName(this GuardianData data)
    {
      return "ev_" + data.RarityType;
    }

    public static string GetCardSpriteName(this SpellData data)
    {
      return "spell_" + data.RarityType;
    }

    public static string GetNameKey(this GuardianData data)
    {
      // Uses the numeric Id and EvolveId, so Id 12 with EvolveId 2 gives "guardian_12_2_name".
      return "guardian_" + data.Id + "_" + data.EvolveId + "_name";
    }

    public static string GetNameKey(this SpellData data)
    {
      return "spell_" + data.Identifier + "_name";
    }

    public static string GetDescriptionKey(this SpellData data)
    {
      // Unlike the spell name key, the description key also carries EvolveId, so each evolve step
      // gets its own text.
      return "spell_" + data.Identifier + "_" + data.EvolveId + "_desc";
    }
  }
}
