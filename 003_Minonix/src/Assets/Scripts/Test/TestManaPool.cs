/*
 * Keypad keys drive a ManaPool so it can be tried by hand. Plus and minus change the violet buffer
 * by 3 in either direction, and multiply moves the buffer into the pool.
 */
using Minonix.Client.Battle;
using Motor.Shared.Enums;
using UnityEngine;

namespace Assets.Scripts.Test
{
    class TestManaPool : MonoBehaviour
    {
        
        [SerializeField]
        private ManaPool _manaPool;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.KeypadPlus))
            {
                // Only one branch runs per frame because of the else-if chain, so pressing plus
                // and minus together counts as plus.
                _manaPool.ChangeBuffer(ColorType.Violet, 3);
            }
            else if (Input.GetKeyDown(KeyCode.KeypadMinus))
            {
                _manaPool.ChangeBuffer(ColorType.Violet, -3);
            }
            else if (Input.GetKeyDown(KeyCode.KeypadMultiply))
            {
                _manaPool.FillFromBuffer();
            }
        }
    }
}
