/*
 * Holds one matched group: the spheres copied into an array at construction, the combo's ordinal
 * Index and a world Position, with SphereId and ElementCount derived from the array.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Minonix.Client.Battle.SphereField.Models
{
    public class MatchCombo
    {
        public MatchCombo(IEnumerable<Sphere> spheres, int index, Vector3 position)
        {
            Spheres = spheres.ToArray();
            Position = position;
            Index = index;
        }

        public Sphere[] Spheres { get; private set; }
        public int SphereId
        {
            // Reads the first sphere, so a combo must hold at least one sphere.
            get { return Spheres[0].Id; }
        }

        public int ElementCount
        {
            get { return Spheres.Length; }
        }

        public Vector3 Position { get; private set; }

        public int Index { get; private set; }
    }
}
