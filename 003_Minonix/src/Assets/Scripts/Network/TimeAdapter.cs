/*
 * Implements ITimeAdapter by caching Time.realtimeSinceStartup once per Update, so
 * TimeSinceStartup returns the value from the latest frame, or 0 before the first Update.
 */
using Minonix.Network.Models;
using UnityEngine;

namespace Assets.Scripts.Network
{
    public class TimeAdapter : MonoBehaviour, ITimeAdapter
    {
        private float _started;

        protected void Update()
        {
            _started = Time.realtimeSinceStartup;
        }

        public float TimeSinceStartup()
        {
            return _started;
        }
    }
}
