/*
 * Plain character summary holding id, name, level, gems, score and last login time, with no
 * serialization attributes.
 */
using System;
using Motor.Shared;

namespace Motor.Protocol.Statistics
{


	public class CharacterInfo
	{


		public ObjectId Id { get; set; }


		public string Name { get; set; }


		public int Level { get; set; }


		public int Gems { get; set; }


		public int Score { get; set; }


		public DateTime LastLoginDate { get; set; }
	}
}
