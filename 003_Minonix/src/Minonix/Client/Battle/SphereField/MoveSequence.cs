/*
 * Asset, created from the MINONIX/MoveSequence menu, that stores a fixed list of moves edited in
 * the inspector and hands them out as grid position pairs.
 */
using System;
using Minonix.Client.Battle.SphereField.Models;
using UnityEngine;

namespace Minonix.Client.Battle.SphereField
{
    [CreateAssetMenu(menuName = "MINONIX/MoveSequence")]
    public class MoveSequence : ScriptableObject
    {
        /// <summary>
        /// Each move is two cells stored as bytes, so coordinates range from 0 to 255.
        /// </summary>
        [Serializable]
        private class Move
        {
            public byte X1;
            public byte Y1;
            public byte X2;
            public byte Y2;
        }

        [SerializeField]
        private Move[] _moves;

        /// <summary>
        /// Returns one row per move: column 0 holds (X1, Y1) and column 1 holds (X2, Y2); an empty
        /// list gives a 0-by-2 array.
        /// </summary>
        public GridPosition[,] GetMoves()
        {
            var moves = new GridPosition[_moves.Length, 2];
            for (int i = 0; i < _moves.Length; i++)
            {
                moves[i, 0] = new GridPosition(_moves[i].X1, _moves[i].Y1);
                moves[i, 1] = new GridPosition(_moves[i].X2, _moves[i].Y2);
            }
            return moves;
        }
    }
}
