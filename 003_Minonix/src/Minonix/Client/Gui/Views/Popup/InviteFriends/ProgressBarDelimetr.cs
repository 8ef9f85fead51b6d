/*
 * A marker on a progress bar that shows its index as text and can turn check marks and a special
 * background on or off. The index text is refreshed when Index is set and again on every enable,
 * so a value set in the inspector shows without a setter call.
 */
using Minonix.Client.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.InviteFriends {
    public class ProgressBarDelimetr : MonoBehaviour {
        [SerializeField]
        private int _index;

        [SerializeField]
        private Text _text;

        [SerializeField]
        private GameObject _checker;

        [SerializeField]
        private GameObject _checker2;

        [SerializeField]
        private GameObject _specialGameObject;

        [SerializeField]
        private tk2dUILayout _tk2dUiLayout;

        [SerializeField]
        private Color _activeColor;

        [SerializeField]
        private Color _notActiveColor;

        public int Index {
            get { return _index; }
            set {
                _index = value;
                _text.text = _index.ToString();
            }
        }

        private void OnEnable() {
            _text.text = Index.ToString();
        }

        /// <summary>
        /// Setting true turns the check objects on and colors the text with _notActiveColor; false
        /// turns them off and uses _activeColor. Only _checker2 is null-checked, so _checker must
        /// be assigned.
        /// </summary>
        internal bool SetCheck {
            set {
                _checker.SetActive(value);

                if (_checker2 != null) {
                    _checker2.SetActive(value);
                }

                if (!value) {
                    _text.color = _activeColor;
                }
                else {
                    _text.color = _notActiveColor;
                }
            }
        }

        internal bool SetSpecialBg {
            set { _specialGameObject.SetActive(value); }
        }

        internal tk2dUILayout Layout {
            get { return _tk2dUiLayout; }
        }
    }
}
