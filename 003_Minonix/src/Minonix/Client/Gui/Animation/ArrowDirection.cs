/*
 * Four arrow directions for GUI animation: left, right, up, down.
 */
namespace Minonix.Client.Gui.Animation
{
	public enum ArrowDirection
	{
		Left,
		Right,
		Up,
		Down
	}
}
