using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard.SetEditor
{
    /// <summary>
    /// The set editor's board: a tapped stone is highlighted and the selection popup opens for it.
    /// </summary>
    public class StoneBoardManager : MonoBehaviour
    {
        [SerializeField]
        private GameObject _stoneSelectionPopup;

        private Stone _selectedStone;

        public static StoneBoardManager Instance { get; private set; }

        public void SelectStone(Stone stone)
        {
            if (_selectedStone != null)
                _selectedStone.SetActiveHighlight(false);

            _selectedStone = stone;
            _selectedStone.SetActiveHighlight(true);
            _stoneSelectionPopup.SetActive(true);
        }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }
    }
}
