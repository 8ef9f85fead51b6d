/*
 * A view with a title and load and unload hooks whose completion callbacks default to null.
 */
using System;
using strange.extensions.mediation.api;

namespace Minonix.Client.Gui.Services
{
    public interface IScreen : IView
    {
        string GetTitle();

        void OnLoad(Action onComplete = null);
        void OnUnload(Action onComplete = null);
    }
}
