/*
 * A clickable cell of the stone board editor that holds an id and SphereType. It shows the texture
 * StonesImagesConfig returns for that pair, and on click hands itself to
 * StoneBoardManager.Instance as the stone to edit.
 */
using Minonix.Client.Battle.SphereField.Models;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.SphereFieldSetEditor
{
    public class Stone : MonoBehaviour
    {
        [SerializeField] private RawImage _image;
        [SerializeField] private Button _button;
        [SerializeField] private Image _activeBack;

        public int Id { get; private set; }

        public SphereType Type { get; private set; }

        private void Awake()
        {
            // The listener added here is removed in OnDestroy, tying it to this stone's lifetime.
            _button.onClick.AddListener(OnClickHandler);
        }

        private void OnDestroy()
        {
            _button.onClick.RemoveListener(OnClickHandler);
        }

        private void OnClickHandler()
        {
            StoneBoardManager.Instance.SelectStone(this);
        }

        /// <summary>
        /// ChangeStone calls Init again to retype an existing stone, so the texture is refreshed on
        /// every call.
        /// </summary>
        public void Init(int id, SphereType type)
        {
            Id = id;
            Type = type;

            var texture = StonesImagesConfig.Instance.GetTexture(Id, Type);
            _image.texture = texture;
        }

        public void SetActiveHighlight(bool isEnabled)
        {
            _activeBack.gameObject.SetActive(isEnabled);
        }
    }
}
