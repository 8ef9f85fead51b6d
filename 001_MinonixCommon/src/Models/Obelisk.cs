/*
 * Obelisk record implementing IObelisk: price and currency, a double bonus, and two bonus windows
 * each given as an activation DateTime plus an integer duration, along with a tutorial flag.
 */
using System;
using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
    public class Obelisk : IObelisk
    {
        public Obelisk() { }

        /// <summary>
        /// Copies all eleven properties from another IObelisk; DateTime is a value type, so both
        /// activation dates carry over as independent values with their Kind intact.
        /// </summary>
        public Obelisk(IObelisk obelisk)
        {
            Id = obelisk.Id;
            Name = obelisk.Name;
            Description = obelisk.Description;
            Price = obelisk.Price;
            Currency = obelisk.Currency;
            Bonus = obelisk.Bonus;
            BonusActivationDate = obelisk.BonusActivationDate;
            BonusDuration = obelisk.BonusDuration;
            SpecificBonusActivationDate = obelisk.SpecificBonusActivationDate;
            SpecificBonusDuration = obelisk.SpecificBonusDuration;
            IsTutorialObelisk = obelisk.IsTutorialObelisk;
        }

        public int Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int Price { get; set; }

        public Currency Currency { get; set; }

        public double Bonus { get; set; }

        public DateTime BonusActivationDate { get; set; }

        public int BonusDuration { get; set; }

        public DateTime SpecificBonusActivationDate { get; set; }

        public int SpecificBonusDuration { get; set; }

        public bool IsTutorialObelisk { get; set; }
    }
}
