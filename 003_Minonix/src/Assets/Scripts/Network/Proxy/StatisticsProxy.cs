/*
 * Holds no state: the constructor keeps neither argument and Dispose has nothing to release.
 */
using System;
using Assets.Scripts.Network.Models;
using UnityEngine;

namespace Assets.Scripts.Network.Proxy
{
    class StatisticsProxy : IDisposable
    {
        public StatisticsProxy(MonoBehaviour monoBehaviour, StatisticsData statisticsData)
        {
        }

        public void Dispose()
        {
        }
    }
}
