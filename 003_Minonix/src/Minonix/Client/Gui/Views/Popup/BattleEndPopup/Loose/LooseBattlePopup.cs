/*
 * Lost-battle popup. StartShow turns on the intro animation and shows the content panel 0.8
 * seconds later, Close hides the panel before the base closing, and the lose stinger plays when
 * the show animation completes.
 */
using Minonix.Client.Sounds;
using System.Collections;
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup.BattleEndPopup.Loose
{
	public class LooseBattlePopup : BattleEndPopup
	{
		protected override void StartShow()
		{
			Animation.SetActive(true);
		    StartCoroutine(StartAnim());
		}

	    private IEnumerator StartAnim()
	    {
	        yield return new WaitForSeconds(0.8f);
            _battleEndContent.Show();
	    }

		public override void Close()
		{
			_battleEndContent.Hide();
			
			base.Close();
		}

        protected override void OnAnimationComplete()
		{
			base.OnAnimationComplete();
			SoundController.Instance.PlayMusic(AudioStatics.LoseStinger, false);
		}

	    protected override void OnHideAnimationComplete()
        {
            base.OnHideAnimationComplete();
            
            Animation.SetActive(false);
        }
	}
}
