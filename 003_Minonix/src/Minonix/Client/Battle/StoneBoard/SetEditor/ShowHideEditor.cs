/*
 * Toggles the stone set editor panel against the current player's stone board, so the board is off
 * while the panel shows. Start finds a board view if none is assigned and turns the board off.
 */
using Minonix.Utils.Logger;
using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard.SetEditor
{
    public class ShowHideEditor : MonoBehaviour
    {
        [SerializeField]
        private GameObject _field;

        [SerializeField]
        private GameObject _stoneSelectionPopup;

        [SerializeField]
        private IStoneBoardView _stoneBoard;

        private void Start()
        {
            if (_stoneBoard == null)
                _stoneBoard = FindObjectOfType<global::Minonix.Client.Battle.StoneBoard.StoneBoardView>();
            if (_stoneBoard == null)
            {
                LogService.Error(this, "SphereFieldClassic object isn't found.");
            }

            BattleGame.Instance.CurrentPlayer.ActiveStoneBoard(false);
        }

        public void ShowHide()
        {
            var isActive = _field.activeSelf;
            _field.SetActive(!isActive);
            // Passes the panel's old state, so hiding an open panel turns the board back on.
            BattleGame.Instance.CurrentPlayer.ActiveStoneBoard(isActive);

            _stoneSelectionPopup.SetActive(false);
        }
    }
}
