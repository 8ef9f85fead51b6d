/*
 * Pressing T switches the turn between the two sides. The side taking the turn starts its turn
 * animation and shows its PvP stats, and the other side stops its animation and hides its stats.
 */
using Minonix.Client.Battle;
using Minonix.Client.Battle.Unit;
using UnityEngine;

namespace Minonix.Client.Test
{
    public class TestTurnIdentifier : MonoBehaviour
    {
        [SerializeField]
        private TurnIdentifier _leftTurnIdentifier;
        
        [SerializeField]
        private PlayerPvpStats _leftPlayerPvpStats;
        
        [SerializeField]
        private TurnIdentifier _rightTurnIdentifier;
        
        [SerializeField]
        private PlayerPvpStats _rightPlayerPvpStats;
        
        private bool _isLeftTurn = false;
        
        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                // Since the flag starts false, the first press gives the turn to the left side.
                _isLeftTurn = !_isLeftTurn;
                
                if (_isLeftTurn)
                {
                    _leftTurnIdentifier.StartAnimation();
                    _leftPlayerPvpStats.Show();
                    
                    _rightTurnIdentifier.StopAnimation();
                    _rightPlayerPvpStats.Hide();
                }
                else
                {
                    _rightTurnIdentifier.StartAnimation();
                    _rightPlayerPvpStats.Show();
                    
                    _leftTurnIdentifier.StopAnimation();
                    _leftPlayerPvpStats.Hide();
                }
            }
        }
    }
}
