/*
 * Serializable pair of a sphere type and an integer chance value, editable in the inspector.
 */
using System;

namespace Minonix.Client.Battle.SphereField.Models
{
    [Serializable]
    public class SphereChance
    {
        public SphereType Type;
        public int Chance;
    }
}
