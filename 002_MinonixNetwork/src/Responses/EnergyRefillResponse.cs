/*
 * Carries only a server UTC time as a double.
 */
namespace Minonix.Network.Responses
{
	public class EnergyRefillResponse : ResponseBase
	{
		public override int Event
		{
			get { return Events.EnergyRefill; }
		}
		
		public double ServerUtcTime { get; set; }
	}
}
