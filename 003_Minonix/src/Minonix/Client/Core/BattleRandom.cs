/*
 * Shared random source for battles, created on first use, that tells subscribers each seed it is
 * given and each value it draws.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Core
{
	public class BattleRandom : IBattleRandom
	{
		private static BattleRandom _instance;
		private System.Random _random;

		public event Action<int> ValueGeneratedEvent;
    
		public event Action<int> InitializeSeedEvent;

		private BattleRandom()
		{
			_random = new System.Random();
		}

		public static BattleRandom Instance
		{
			get { return _instance ?? (_instance = new BattleRandom()); }
		}

		public void Initialize(int seed)
		{
			// A fresh generator restarts the sequence, so the same seed and calls give the same
			// values.
			_random = new System.Random(seed);
			if(InitializeSeedEvent != null) InitializeSeedEvent(seed);
		}

		public int Next(int max)
		{
			var ret = _random.Next(max);
			if(ValueGeneratedEvent != null) ValueGeneratedEvent(ret);
			return ret;
		}

		public int Next(int min, int max)
		{
			// min is inclusive and max exclusive: Next(1, 7) gives 1 to 6.
			var ret = _random.Next(min, max);
			if(ValueGeneratedEvent != null) ValueGeneratedEvent(ret);
			return ret;
		}
	}
}
