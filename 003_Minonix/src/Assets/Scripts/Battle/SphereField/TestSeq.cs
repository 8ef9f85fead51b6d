/*
 * Loads a move sequence asset from Resources at startup, unloads the asset once its moves are
 * fetched, and logs every cell of the two-dimensional move grid.
 */
using Minonix.Client.Battle.SphereField.Models;
using UnityEngine;

namespace Assets.Scripts.Battle.SphereField {
	class TestSeq : MonoBehaviour {
		public void Start() {
			var seq = Resources.Load<global::Minonix.Client.Battle.SphereField.MoveSequence>("New Move Sequence");
			var moves = seq.GetMoves();
			Resources.UnloadAsset(seq);

			for (var i = 0; i < moves.GetLength(0); i++) {
				for (var j = 0; j < moves.GetLength(1); j++) {
					Debug.Log(string.Format("[{0}, {1}]: ({2}, {3})", i, j, moves[i, j].X, moves[i, j].Y));
				}
			}
		}
	}
}
