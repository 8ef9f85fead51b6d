using UnityEngine;

namespace Scripts.Common
{
    /// <summary>
    /// Marks a serialized field that the inspector shows but does not let anyone edit.
    /// </summary>
    public class ReadOnlyAttribute : PropertyAttribute
    {
    }
}
