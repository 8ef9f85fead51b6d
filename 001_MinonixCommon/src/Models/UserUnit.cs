/*
 * Concrete IUserUnit built on BaseGameUnit; the copy constructor takes only BaseId, Id, Evolve and
 * Level from the source.
 */
using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class UserUnit : BaseGameUnit, IUserUnit
	{
        public UserUnit()
		{
			
		}

        public UserUnit(IUserUnit userUnit)
		{
			this.BaseId = userUnit.BaseId;
			this.Id = userUnit.Id;
			this.Evolve = userUnit.Evolve;
			this.Level = userUnit.Level;
		}
	}
}
