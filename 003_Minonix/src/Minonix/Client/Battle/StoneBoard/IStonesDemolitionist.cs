/*
 * Blows up stone views, either grouped by match with a delay and an event per match, or as a flat
 * list; Initialize supplies the explosion prefab, a pool size and the stone pool.
 */
using System.Collections.Generic;

using Minonix.Client.Common.Pooling;

using UnityEngine;

namespace Minonix.Client.Battle.StoneBoard
{
    public interface IStonesDemolitionist
    {
        event MatchBlowingUpEventHandler MatchBlowingUp;

        void Initialize(IStoneExplosionEffect explosionEffectPrefab, int psPoolSize, IObjectPool stonesPool);

        void BlowUp(bool isCascade, List<Match> matches, IStoneView[][] stonesViews, float delay, bool ignoreAnimation, System.Action onComplete);

        void BlowUp(IStoneView[] stonesViews, bool ignoreAnimation, System.Action onComplete);
    }
}
