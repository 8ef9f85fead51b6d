/*
 * Concrete unit definition implementing IUnit, with an empty constructor and a copy constructor
 * that builds a new Unit from any IUnit by copying scalar fields and rebuilding its evolves.
 */
using System.Collections.Generic;
using System.Linq;

using Minonix.Common.Interfaces;
using Minonix.Common.Types;

namespace Minonix.Common.Models
{
	public class Unit : IUnit
	{
		public Unit()
		{
			
		}

		public Unit(IUnit unit)
		{
			this.Id = unit.Id;
			this.Identifier = unit.Identifier;
			this.Name = unit.Name;
			this.Description = unit.Description;
			this.Element = unit.Element;
			this.Type = unit.Type;
			// Only the list reference is assigned, so both units share the same BindToChampions
			// list.
			this.BindToChampions = unit.BindToChampions;
			// Each source evolve becomes a new Evolve built from it, kept in the same order.
			this.Evolves = unit.Evolves.Select(c => new Evolve(c)).ToList();
		}

		public int Id
		{
			get;
			set;
		}

		public int Identifier
		{
			get;
			set;
		}

		public string Name
		{
			get;
			set;
		}

		public string Description
		{
			get;
			set;
		}

		public ColorType Element
		{
			get;
			set;
		}

		public UnitType Type
		{
			get;
			set;
		}

		public List<Evolve> Evolves
		{
			get;
			set;
		}

        public List<int> BindToChampions
        {
            get;
            set;
        }

		List<IEvolve> IUnit.Evolves
		{
			get
			{
				return null;
			}
		}
	}
}
