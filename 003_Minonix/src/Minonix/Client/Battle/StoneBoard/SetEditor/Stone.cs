/*
 * Editor palette entry for one stone colour and type. Init shows the matching texture, a click
 * hands this entry to StoneBoardManager, and SetActiveHighlight toggles its highlight backing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Battle.StoneBoard.SetEditor
{
    public class Stone : MonoBehaviour
    {
        [SerializeField]
        private RawImage _image;

        [SerializeField]
        private Button _button;

        [SerializeField]
        private Image _activeBack;

        public StoneColor Color { get; private set; }

        public StoneType Type { get; private set; }

        private void Awake()
        {
            // Added in Awake and removed in OnDestroy, so clicks are handled for the object's
            // whole lifetime.
            this._button.onClick.AddListener(this.OnClickHandler);
        }

        private void OnDestroy()
        {
            _button.onClick.RemoveListener(OnClickHandler);
        }

        private void OnClickHandler()
        {
            StoneBoardManager.Instance.SelectStone(this);
        }

        public void Init(StoneColor color, StoneType type)
        {
            Color = color;
            Type = type;
            Texture texture = StonesImagesConfig.Instance.GetTexture(Color, Type);
            this._image.texture = texture;
        }

        public void SetActiveHighlight(bool isEnabled)
        {
            this._activeBack.gameObject.SetActive(isEnabled);
        }
    }
}
