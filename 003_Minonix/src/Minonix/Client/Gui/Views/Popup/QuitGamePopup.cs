/*
 * A popup whose single button closes it and then quits through Application.Quit. The handler is
 * added on enable and removed both on click and on disable, so it runs at most once per showing.
 */
using UnityEngine;

namespace Minonix.Client.Gui.Views.Popup
{
    public class QuitGamePopup : BasePopup 
	{
        [SerializeField]
        private tk2dUIItem _quitGameButton;

	    protected override void OnEnable()
	    {
            base.OnEnable();
            _quitGameButton.OnClick += QuitGameButtonOnClick;
            
	    }
        private void QuitGameButtonOnClick()
        {
            _quitGameButton.OnClick -= QuitGameButtonOnClick;
            Close();
            Application.Quit();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _quitGameButton.OnClick -= QuitGameButtonOnClick;
        }
    }    
}
