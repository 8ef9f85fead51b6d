/*
 * Component holding a stone colour and type set on the object.
 */
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard.SetEditor
{
    class SphereConfig : MonoBehaviour
    {
        public StoneColor Color;
        public StoneType Type;
    }
}
