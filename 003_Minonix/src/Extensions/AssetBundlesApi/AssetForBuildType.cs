/*
 * Lists the asset groups a build can target. Members take implicit values from zero in declared
 * order, so reordering them changes each member's numeric value.
 */
namespace Extensions.AssetBundlesApi
{
    public enum AssetForBuildType
    {
        Backgrounds,
        Animations,
        DefaultResources,
        Tutorial,
        Artifacts,
        ChampionsI,
        ChampionsA,
        SpellsI,
        EffectsA,
        UnitsI,
        UnitsA,
        Campaigns,
        WorldMap,
        Audio
    }
}
