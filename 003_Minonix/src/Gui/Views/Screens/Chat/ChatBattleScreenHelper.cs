/*
 * Moves the assigned chat content off this object onto the GUI bootstrap's transform when it
 * wakes, and destroys that content when this object is destroyed.
 */
using Minonix.Client.Gui;
using UnityEngine;

namespace Gui.Views.Screens.Chat
{
	public class ChatBattleScreenHelper : MonoBehaviour
	{
	    #region fields

        #pragma warning disable 0649
        [SerializeField]
        private Transform _chatContent;
        #pragma warning restore 0649

        private GuiBootstrap _guiBootstrap;

        #endregion

        #region EventsHandlers

        private void Awake()
	    {
	        _guiBootstrap = GuiBootstrap.Instance;

	        if (_chatContent != null)
	        {
                _chatContent.parent = _guiBootstrap.transform;
            }
	    }

	    private void OnDestroy()
	    {
	        if (_chatContent != null)
	        {
                // After reparenting, the content is no longer a child of this object, so Unity
                // would not destroy it along with this object.
                Destroy(_chatContent.gameObject);
            }
	    }

        #endregion
	}
}
