/*
 * Shows and hides a short toast message; by default the duration is 2, the position is the zero
 * vector and the font size is 50.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Minonix.Client.Gui.Views
{
    public interface IToastNotification
    {
        void Show(string message, float duration = 2f, Vector3 position = default(Vector3), int fontSize = 50);
        void Hide();
    }
}
