/*
 * Reports the time elapsed since startup as a float.
 */
namespace Minonix.Network.Models
{
	public interface ITimeAdapter
	{
		float TimeSinceStartup();
	}
}
