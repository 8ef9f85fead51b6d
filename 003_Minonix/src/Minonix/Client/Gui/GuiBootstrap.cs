/*
 * Keeps a single GuiBootstrap alive across scene loads. The first instance stores itself in
 * Instance and creates, starts and launches its GuiContext; any later copy removes only this
 * component, not its game object.
 */
using Assets.Scripts;
using Minonix.Client.Gui.Config;
using UnityEngine;

namespace Minonix.Client.Gui
{
	public class GuiBootstrap : strange.extensions.context.impl.ContextView
	{
		public static GuiBootstrap Instance { get; private set; }

		public GuiContext GuiContext { get { return (GuiContext)context; } }

		public void RegisterNavigationService()
		{
			GuiContext.RegisterNavigationService();
		}

		private void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(gameObject);

				context = new GuiContext(this);
				context.Start();
				context.Launch();
			}
			else
			{
				Destroy(this);
			}
		}
	}
}
