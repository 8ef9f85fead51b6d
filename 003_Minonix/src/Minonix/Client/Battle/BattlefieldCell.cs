/*
 * Collider-backed Unity component that holds a settable integer index for a battlefield cell.
 */
using UnityEngine;

namespace Minonix.Client.Battle
{
    [AddComponentMenu("Minonix/Battle/Battlefield Cell")]
    [RequireComponent(typeof(Collider))]
    public class BattlefieldCell : MonoBehaviour
    {
        public int Index { get; set; }
    }

}
