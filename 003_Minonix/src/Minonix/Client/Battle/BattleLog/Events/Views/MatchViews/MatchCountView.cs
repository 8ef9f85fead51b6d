/*
 * Badge showing a mana gain as "+count" over a background chosen by colour letter, so "g" gives
 * "new_mana_g".
 */
using UnityEngine.UI;
using UnityEngine;

namespace Minonix.Client.Battle.BattleLog.Events.Views.MatchViews
{
    public class MatchCountView : MonoBehaviour
    {
        [SerializeField] private Text _count;

        [SerializeField] private tk2dSprite _bg;

        public void Init(string color, string count)
        {
            _count.text = "+" + count;
            _bg.SetSprite("new_mana_" + color);
        }
    }
}
