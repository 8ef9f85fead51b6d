using UnityEngine;

namespace Scripts.Factory
{
    /// <summary>
    /// Gives the mesh of the object's MeshFilter, whose uv the card views swap to show another
    /// part of the texture.
    /// </summary>
    [RequireComponent(typeof(MeshFilter))]
    public class UVEditor : MonoBehaviour
    {
        public Mesh Mesh
        {
            get { return GetComponent<MeshFilter>().mesh; }
        }
    }
}
