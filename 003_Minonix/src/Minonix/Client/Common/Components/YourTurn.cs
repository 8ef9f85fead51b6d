using UnityEngine;

namespace Minonix.Client.Common.Components
{
    /// <summary>
    /// "Your turn" banner: Show puts it up for a moment, then it hides itself.
    /// </summary>
    public class YourTurn : MonoBehaviour
    {
        [SerializeField]
        private float _showTime = 1.5f;

        public void Show()
        {
            CancelInvoke("Hide");
            gameObject.SetActive(true);
            Invoke("Hide", _showTime);
        }

        private void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
