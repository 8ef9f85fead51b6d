/*
 * Builds the starting stone layout from the first wave of the current mission. Each special type's
 * percentage of the total count is rounded to a stone count, and those stones are written at
 * evenly spaced slots of an all-Simple list. The list is then shuffled. GetTypeByPosition maps
 * grid coordinates onto that list and returns Simple everywhere when no list was built.
 */
using System;
using System.Collections.Generic;
using Minonix.Client.Battle.SphereField.Models;
using Minonix.Client.Core;
using UnityEngine;
using Random = System.Random;

namespace Minonix.Client.Battle.SphereField {
	public class StartFieldUtil {
		private int _stonesTotalCount;
		private List<SphereType> _stones;
		private readonly Dictionary<SphereType, int> _startStones = new Dictionary<SphereType, int>();

		public StartFieldUtil(int stonesTotalCount) {
			_stonesTotalCount = stonesTotalCount;
			CalculateData();
		}

		private void CalculateData() {
			var wave = App.CurrentMission.Waves[0];

			if (wave.SpecialStoneChances != null) {
				var sum = wave.SpecialStoneChances.BombStone + wave.SpecialStoneChances.LightningBombStone +
				          wave.SpecialStoneChances.HorizontalBombStone + wave.SpecialStoneChances.VerticalBombStone;

				if (sum > 100) {
					Debug.LogError("Total Special Stones Settings never be more than 100! MissionId = " + App.CurrentMission.MissionId);
				}

				// With 64 stones and a 10 percent bomb chance, this gives round(6.4) = 6 bombs.
				_startStones.Add(SphereType.Bomb, (int)Math.Round(_stonesTotalCount * wave.SpecialStoneChances.BombStone/100d));
				_startStones.Add(SphereType.LightningBomb,
					(int)Math.Round(_stonesTotalCount * wave.SpecialStoneChances.LightningBombStone/100d));
				_startStones.Add(SphereType.HorizontalBomb,
					(int)Math.Round(_stonesTotalCount * wave.SpecialStoneChances.HorizontalBombStone/100d));
				_startStones.Add(SphereType.VerticalBomb,
					(int)Math.Round(_stonesTotalCount * wave.SpecialStoneChances.VerticalBombStone/100d));

				var count = 0;

				foreach (var keyValuePair in _startStones) {
					count += keyValuePair.Value;
				}

				if (count == 0) {
					return;
				}

				CreateStones();

				if (count != 0) {
					// The division is integer division, so the rounding does nothing. With 64
					// stones and 9 specials, step is 7 and slots 0, 7 … 56 are filled. If count
					// exceeds the total, step is 0 and the loop does not run.
					var step = (int)Math.Round((double)(_stonesTotalCount / count));

					for (var i = 0; i < step * count; i+=step) {
						// GetElement returns the first type that still has stones left, so types
						// are used up one at a time in dictionary order.
						var type = GetElement();
						_stones[i] = type;
						_startStones[type]--;
					}

					Shuffle();
				}
			}
		}

		private SphereType GetElement() {
			foreach (var keyValuePair in _startStones) {
				if (keyValuePair.Value != 0) {
					return keyValuePair.Key;
				}
			}

			return SphereType.Simple;
		}

		private void CreateStones() {
			_stones = new List<SphereType>(_stonesTotalCount);

			for (var i = 0; i < _stonesTotalCount; i++) {
				_stones.Add(SphereType.Simple);
			}
		}

		private void Shuffle() {
			var random = new Random();
			var newList = new List<SphereType>();

			// Drawing and removing random entries until none remain builds a random permutation of
			// the list.
			while (_stones.Count > 0) {
				var index = random.Next(_stones.Count);
				newList.Add(_stones[index]);
				_stones.RemoveAt(index);
			}

			_stones = newList;
		}

		public SphereType GetTypeByPosition(int posX, int posY, int height) {
			// The index is posX * height + posY, so with height 8, position (2, 3) reads entry 19.
			return _stones != null ? _stones[posX * height + posY] : SphereType.Simple;
		}
	}
}
