/*
 * Extends IModel with an obelisk's Price in a chosen Currency, a double Bonus, two separate
 * activation date and duration pairs, and a tutorial flag. The durations are plain ints, so this
 * contract does not fix their time unit.
 */
using System;
using Minonix.Common.Types;

namespace Minonix.Common.Interfaces
{
	public interface IObelisk: IModel
	{
		int Id
		{
			get;
			set;
		}
	
		string Name
        {
            get;
            set;
        }

        string Description
        {
            get;
            set;
        }

        int Price
        {
            get;
            set;
        }

		Currency Currency
        {
            get;
            set;
        }

        double Bonus
        {
            get;
            set;
        }
		
		DateTime BonusActivationDate
		{
			get;
			set;
		}

		int BonusDuration
		{
			get;
			set;
		}
		
		DateTime SpecificBonusActivationDate
		{
			get;
			set;
		}

		int SpecificBonusDuration
		{
			get;
			set;
		}

		bool IsTutorialObelisk
		{
			get;
			set;
		}
	}
}
