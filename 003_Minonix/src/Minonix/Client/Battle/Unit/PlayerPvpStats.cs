/*
 * Shows a PvP player's name and rank on a canvas group that fades in and out with DOTween.
 * ForceShow pins the panel visible by setting a flag that turns Hide into a no-op. ForceHide
 * clears that flag and fades the panel out. UnitController calls Show and Hide on turn changes, so
 * a forced panel stays up through them.
 */
namespace Minonix.Client.Battle.Unit
{
    using Minonix.Client.Utils;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    public class PlayerPvpStats : MonoBehaviour
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Text _name;
        [SerializeField] private Color _enemyNameColor;
        [SerializeField] private Text _rank;
        [SerializeField] private Ease _showEase;
        [SerializeField] private float _showDuration;
        [SerializeField] private Ease _hideEase;
        [SerializeField] private float _hideDuration;

        private bool _isForceShow;

        public void SelectPosition(bool isRight)
        {
            // Only the right side changes colour. The left side keeps the colour set on the
            // prefab.
            if (isRight)
            {
                this._name.color = this._enemyNameColor;
            }
        }

        public void Init(string userName, int userRank)
        {
            // A null or empty name falls back to the "Opponent" label.
            this._name.text = string.IsNullOrEmpty(userName) ? "Opponent" : userName.ToNbspString();
            this._rank.text = userRank.ToString();
        }

        public void Show()
        {
            this._canvasGroup.DOFade(1f, this._showDuration).SetEase(this._showEase);
        }

        public void Hide()
        {
            // While forced, turn-change hides are ignored.
            if (!this._isForceShow)
            {
                this._canvasGroup.DOFade(0f, this._hideDuration).SetEase(this._hideEase);
            }
        }

        public void ForceShow()
        {
            this._isForceShow = true;
            this.Show();
        }

        public void ForceHide()
        {
            this._isForceShow = false;
            this.Hide();
        }
    }
}
