using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Gui.Core
{
    /// <summary>
    /// This component enables/disables a few gameobjects (like "FillState" and "EmptyState") when its <see cref="IsEmpty"/> is toggled.
    /// </summary>
    public class EmptyAble : MonoBehaviour
    {
        [SerializeField] private GameObject FilledStateGO;
        [SerializeField] private GameObject EmptyStateGO;

        private bool _isEmpty;

        public bool IsEmpty
        {
            get { return _isEmpty; }
            // Each state object is optional; a null one is skipped and the other is still toggled.
            set
            {
                _isEmpty = value;
                if (FilledStateGO != null)
                    FilledStateGO.SetActive(!_isEmpty);

                if (EmptyStateGO != null)
                    EmptyStateGO.SetActive(_isEmpty);
            } 
        }

        /// <summary>
        /// Starts in the filled state, so the empty-state object is hidden until IsEmpty is set to
        /// true.
        /// </summary>
        private void Awake()
        {
            IsEmpty = false;
        }
    }
}
