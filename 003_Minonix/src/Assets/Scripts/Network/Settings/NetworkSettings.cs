/*
 * Holds the payment and statistics service addresses behind one shared instance that is created on
 * first use; the addresses can only be assigned from inside the class.
 */
using System;

namespace Assets.Scripts.Network.Settings
{
    class NetworkSettings
    {
        /// <summary>
        /// Stays null until Instance is first read, then holds the same object for every later
        /// read.
        /// </summary>
        private static NetworkSettings _settings = null;

        public static NetworkSettings Instance
        {
            get
            {
                if (_settings == null)
                {
                    _settings = new NetworkSettings();
                }
                return _settings;
            }
        }

        public Uri Payment { get; private set; }

        public Uri Statistics { get; private set; }
    }
}
