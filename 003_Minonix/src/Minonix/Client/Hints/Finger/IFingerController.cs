/*
 * Drives the hint finger with the same show, hide, touch, move and lift actions and events as
 * IFingerView. It adds a pluggable IBehavior, supplied through Init and controlled by
 * StartBehavior and StopBehavior, and it is disposable.
 */
using System;
using Minonix.Client.Hints.Finger.Behaviors;
using UnityEngine;

namespace Minonix.Client.Hints.Finger
{
    public interface IFingerController : IDisposable
    {
        event Action Touched;
        event Action Moved;
        event Action Ended;
        void Init(IBehavior behavior);
        void StartBehavior();
        void StopBehavior(bool immediately);
        void SetPosition(Vector3 position, Space relativeTo);
        void Show();
        void Touch();
        void Move(Vector3 endPosition, Space relativeTo);
        void Lift();
        void Hide();
    }
}
