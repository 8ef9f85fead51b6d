using System;
using UnityEngine;
using UnityEngine.UI;

namespace Minonix.Client.Gui.Animation
{
    /// <summary>
    /// "Opponent found" animation of the pvp search: shows the opponent's name and rank and pops
    /// them in; IsAnimateNow stays true until it ends, then the callback runs.
    /// </summary>
    public class PvpAnimation : MonoBehaviour
    {
        private const float AnimationTime = 1f;

        [SerializeField]
        private Transform _opponent;
        [SerializeField]
        private Text _opponentName;
        [SerializeField]
        private Text _rank;

        public bool IsAnimateNow { get; set; }

        public void OnFind(Action callBack, string opponentName, int rank)
        {
            _opponentName.text = opponentName;
            _rank.text = rank.ToString();
            IsAnimateNow = true;
            _opponent.gameObject.SetActive(true);
            _opponent.localScale = Vector3.zero;
            Go.to(_opponent, AnimationTime, new GoTweenConfig()
                .scale(Vector3.one)
                .setEaseType(GoEaseType.BackOut)
                .onComplete(tween =>
                {
                    IsAnimateNow = false;
                    if (callBack != null) callBack();
                }));
        }
    }
}
