/*
 * Pairs a UserUnit with an integer Dust amount in one object.
 */
namespace Minonix.Common.Models
{
	public class UnitAddedResult
	{
		public UserUnit Unit
		{
			get;
			set;
		}

		public int Dust
		{
			get;
			set;
		}
	}
}
