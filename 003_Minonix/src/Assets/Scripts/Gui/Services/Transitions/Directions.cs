namespace Assets.Scripts.Gui.Services.Transitions
{
	/// <summary>
	/// Screen border that an ObjectTransition moves from or to.
	/// </summary>
	public enum Directions
	{
		Top,
		Bottom,
		Left,
		Right
	}
}
