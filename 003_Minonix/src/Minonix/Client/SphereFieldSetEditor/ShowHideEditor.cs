/*
 * Toggles between the stone editor field and the sphere field: Start disables the sphere field.
 * Each ShowHide call flips the field object's active state, enables the sphere field exactly when
 * the field gets hidden, and closes the stone selection popup.
 */
using Minonix.Client.Battle.SphereField;
using UnityEngine;

namespace Minonix.Client.SphereFieldSetEditor
{
    public class ShowHideEditor : MonoBehaviour
    {
        [SerializeField]
        private GameObject _field; 

        [SerializeField]
        private GameObject _stoneSelectionPopup; 

        [SerializeField]
        private BaseSphereField _sphereField; 
        public void Start()
        {
            Debug.Log("!!!");
            _sphereField.IsEnabled = false;
            Debug.Log(_sphereField.IsEnabled);     
        }

        public void ShowHide()
        {
            var active = _field.activeSelf;
            _field.SetActive(!active);
            _sphereField.IsEnabled = active;
            _stoneSelectionPopup.SetActive(false);
        }
    }
}
