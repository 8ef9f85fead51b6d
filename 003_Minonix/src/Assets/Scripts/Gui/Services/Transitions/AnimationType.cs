namespace Assets.Scripts.Gui.Services.Transitions
{
	/// <summary>
	/// What an ObjectTransition animates: position, scale, a sprite's alpha or a text's alpha.
	/// </summary>
	public enum AnimationType
	{
		Move,
		Scale,
		Fade,
		FadeText
	}
}
