/*
 * Holds the background sprites and the two turn labels of a battle-log information panel, and
 * switches which label shows for the side whose turn it is. The left side counts as the player,
 * and any other side shows the opponent label.
 */
using Minonix.Client.Battle.Type;
using JetBrains.Annotations;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views
{
    public class InformationEventView : MonoBehaviour
    {
        [UsedImplicitly, SerializeField]
        private tk2dSprite _stoneBoardBackgroundSprite;

        [UsedImplicitly, SerializeField]
        private tk2dSprite _backgroundSprite;

        [UsedImplicitly, SerializeField]
        private GameObject _playerTurnText;

        [UsedImplicitly, SerializeField]
        private GameObject _opponentTurnText;

        public tk2dSprite StoneBoardBackgroundSprite
        {
            get { return _stoneBoardBackgroundSprite; }
        }

        public tk2dSprite BackgroundSprite
        {
            get { return _backgroundSprite; }
        }

        public void ActiveName(BattleFieldSide side)
        {
            bool isPlayer = side == BattleFieldSide.Left;

            _playerTurnText.gameObject.SetActive(isPlayer);
            _opponentTurnText.gameObject.SetActive(!isPlayer);
        }

        public void DeactiveTurns()
        {
            _playerTurnText.SetActive(false);
            _opponentTurnText.SetActive(false);
        }

        public void ShiftTurnsText(Vector3 shift)
        {
            // Both labels move by the negative of shift in world space, so shift (1,0,0) moves
            // them one unit left. Repeated calls add up.
            _playerTurnText.transform.position -= shift;
            _opponentTurnText.transform.position -= shift;
        }
    }
}
