/*
 * Plays the win popup's reveal and closes it. StartShow runs a coroutine that activates the
 * animation, waits 1.2 s, shows the content, and outside the tutorial waits another 0.8 s before
 * the content's second wave. The typed content properties return null when the current content is
 * of a different type.
 */
using System.Collections;
using Minonix.Client.Sounds;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Win
{
    public class WinBattlePopup : Popup.BattleEndPopup.BattleEndPopup
    {
        public bool IsTutorial { get; set; }

        public PvpWinContent PvpWinContent
        {
            get { return _battleEndContent as PvpWinContent; }
        }

        public PveWinContent PveWinContent
        {
            get { return _battleEndContent as PveWinContent; }
        }

        public override void Close()
        {
            base.Close();
            // The content is hidden after the base close.
            _battleEndContent.Hide();
        }
        
        protected override void StartShow()
        {
            StartCoroutine(StartAnim());
        }

        protected override void OnAnimationComplete()
        {
            base.OnAnimationComplete();
            // The win stinger is played without looping once the popup animation completes.
            SoundController.Instance.PlayMusic(AudioStatics.WinStinger, false);
        }

        private IEnumerator StartAnim()
        {
            Animation.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            _battleEndContent.Show();
            
            // In the tutorial the second wave is never started here, so rank gains and rewards
            // stay hidden.
            if (!IsTutorial)
            {
                yield return new WaitForSeconds(0.8f);
                _battleEndContent.ShowSecondWave();
            }
        }
    }
}
