/*
 * Links a UnitId to an Evolve number, which starts at 1, not 0.
 */
namespace Minonix.Common.Models
{
	public class UnitEvolve
	{
		public UnitEvolve()
		{
			this.Evolve = 1;
		}

		public int UnitId
		{
			get;
			set;
		}

		public int Evolve
		{
			get;
			set;
		}
	}
}
