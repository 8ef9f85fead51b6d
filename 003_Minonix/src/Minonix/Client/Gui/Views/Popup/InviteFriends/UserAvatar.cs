/*
 * Shows an avatar on a mesh by swapping the main texture of its renderer's material, loading the
 * image from a URL in a coroutine. The URL is given directly or built from a user id through
 * SocialApiStatics. Loading starts only while the component is active and enabled, and disabling
 * stops a load in progress. Awake keeps the material's first texture so SetDefaultAvatar can
 * restore it later.
 */
using System.Collections;
using Minonix.Client.SocialNetwork.Data.Statics;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Views.Popup.InviteFriends {
    public class UserAvatar : MonoBehaviour {

        [SerializeField]
        private MeshRenderer _avatrMeshRenderer;

        private Material _material;

        private Texture _defaultTexture;

        private Coroutine _loadImageCourutine;

        private string _imgUrl;

        private string Id { get; set; }

        private void Awake() {
            _material = _avatrMeshRenderer.material;
            _defaultTexture = _material.mainTexture;
        }

        public void LoadImageByUrl(string url) {
            _imgUrl = url;
            UpdateImage();
        }

        public void LoadImage(string userId) {
            Id = userId;
            _imgUrl = SocialApiStatics.GetFbPhotoUrl(Id);
            UpdateImage();
        }

        /// <summary>
        /// With an empty URL or an inactive object nothing loads and the current texture stays as
        /// it is.
        /// </summary>
        private void UpdateImage() {
            if (!string.IsNullOrEmpty(_imgUrl) && isActiveAndEnabled) {
                _loadImageCourutine = StartCoroutine(LoadUserImg());
            }
        }

        public void SetImage(Texture texture) {
            _material.mainTexture = texture;
        }

        public void SetDefaultAvatar() {
            SetImage(_defaultTexture);
        }

        private IEnumerator LoadUserImg() {
            using (WWW www = new WWW(_imgUrl)) {
                yield return www;
                _material.mainTexture = www.texture;
            }
        }

        private void OnDisable() {
            if (_loadImageCourutine != null) {
                StopCoroutine(_loadImageCourutine);
                _loadImageCourutine = null;
            }
        }

        /// <summary>
        /// Renderer.material hands back a material instance for this renderer, so that instance is
        /// destroyed together with the avatar.
        /// </summary>
        private void OnDestroy() {
            if (_loadImageCourutine != null) {
                StopCoroutine(_loadImageCourutine);
            }
            Destroy(_material);
        }
    }
}
