/*
 * Shows a hint finger that is placed, touched, moved and lifted, with positions read in the given
 * Space. It raises Touched, Moved and Ended events.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Minonix.Client.Hints.Finger
{
    public interface IFingerView
    {
        event Action Touched;
        event Action Moved;
        event Action Ended;

        void SetPosition(Vector3 position, Space relativeTo);
        void Show();
        void Hide();
        void Touch();
        void Lift();
        void Move(Vector3 endPosition, Space relativeTo);
    }
}
