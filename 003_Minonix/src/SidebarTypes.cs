/// <summary>
/// Five sidebar kinds, including full journey and full events variants.
/// </summary>
public enum SidebarTypes
{
	JourneysGoal,
	AchievementGoal,
	Events,
	FullJourney,
	FullEvents
}
