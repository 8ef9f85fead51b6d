/*
 * Plays and stops a disposable finger hint behavior, either at once or not.
 */
using System;
using UnityEngine;

namespace Minonix.Client.Hints.Finger.Behaviors
{
    public interface IBehavior : IDisposable
    {
        void Play();
        void Stop(bool immediately);
    }
}
