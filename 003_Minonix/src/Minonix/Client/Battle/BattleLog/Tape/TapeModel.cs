/*
 * Holds the tape's list of log event models, created empty and replaceable only inside the class.
 */
using System.Collections.Generic;
using Minonix.Client.Battle.BattleLog.Events.Models;

namespace Minonix.Client.Battle.BattleLog.Tape
{
	public class TapeModel
	{
		public List<BaseEventModel>	LogBaseEventModels { get; private set; }

		public					TapeModel()
		{
			LogBaseEventModels = new List<BaseEventModel>();
		}
	}
}
