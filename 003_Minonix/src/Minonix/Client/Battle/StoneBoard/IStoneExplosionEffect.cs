/*
 * A colored explosion that passes itself to onComplete; gameObject and transform match the member
 * names of a Unity component.
 */
using System;

using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard
{
    public interface IStoneExplosionEffect
    {
        void Init(StoneColor color);

        void Play(Action<IStoneExplosionEffect> onComplete);

        GameObject gameObject { get; }

        Transform transform { get; }
    }
}
