/*
 * A clickable accordion header. A click raises StateChangingInitiated with this header, and the
 * listener decides the new state and applies it through SetState. While active, the header
 * disables its tk2dUIItem, so clicking it again does nothing, and it shows the active-state object
 * instead of the inactive one.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Gui.Widgets.tk2d.Accordion
{
    internal class AccordionHeader : MonoBehaviour
    {
        [SerializeField]
        private tk2dUIItem _uiItem;

        [SerializeField]
        private GameObject _activeStateGameObject;

        [SerializeField]
        private GameObject _inactiveStateGameObject;

        public event Action<AccordionHeader> StateChangingInitiated;

        public void Awake()
        {
            _uiItem.OnClick += OnClickHandler;
        }

        public void OnDestroy()
        {
            _uiItem.OnClick -= OnClickHandler;
        }

        public void Init(AccordionItem accordionItem)
        {
            SetState(accordionItem.IsActive);
        }

        private void OnClickHandler()
        {
            InvokeChangingInitiated(this);
        }

        public void SetState(bool isActive)
        {
            _uiItem.enabled = !isActive;
            _activeStateGameObject.SetActive(isActive);
            _inactiveStateGameObject.SetActive(!isActive);
        }

        protected virtual void InvokeChangingInitiated(AccordionHeader header)
        {
            // The delegate is copied to a local so the null check and the call use the same value.
            // The method is virtual so subclasses can change how the event is raised.
            var handler = StateChangingInitiated;
            if (handler != null) handler(header);
        }
    }
}
