/*
 * Dispatches TitleResponseSignal carrying the title returned by the current entry of the injected
 * navigation service's navigator.
 */
using strange.extensions.command.impl;
using Minonix.Client.Gui.Config;
using Minonix.Client.Gui.Services;
using UnityEngine;

namespace Minonix.Client.Gui.Controllers
{
    public class ReturnTitleCommand : Command
    {
        [Inject] public TitleResponseSignal TitleResponseSignal { get; set; }
        [Inject] public INavigationService NavigationService { get; set; }

        public override void Execute()
        {
            TitleResponseSignal.Dispatch(NavigationService.Navigator.GetCurrent().GetTitle());
        }
    }
}
