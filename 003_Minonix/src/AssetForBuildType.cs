/// <summary>
/// Names ten asset categories for builds, from backgrounds to the world map.
/// </summary>
public enum AssetForBuildType
{
	Backgrounds,
	Animations,
	DefaultResources,
	Tutorial,
	Artifacts,
	Champions,
	Spells,
	Units,
	Campaigns,
	WorldMap
}
