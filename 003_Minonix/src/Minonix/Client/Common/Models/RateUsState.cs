/*
 * Persists rate-us timing state (a zero time, tutorial game time, last period and its shift) as
 * JSON in one PlayerPrefs key; Get reads it back and Save writes it.
 */
using System;
using Minonix.Utils.Logger;
using Motor.Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Minonix.Client.Common.Models
{
    class RateUsState        
    {
        public RateUsState()
        {
                        
        }

        public DateTime ZeroTime { get; set; }
        public TimeSpan TutorGametime { get; set; }
        public RateUsPeriod LastPeriod { get; set; }
        public TimeSpan LastPeriodShift { get; set; }

        public static RateUsState Get()
        {
            string json = PlayerPrefs.GetString("TutorialGametime");

            // A key that was never saved reads as an empty string, so Get returns null until the
            // first Save.
            if (string.IsNullOrEmpty(json))
            {
                return null;               
            }

            RateUsState state;

            // Only a JsonSerializationException becomes a logged null; any other exception from
            // the deserializer reaches the caller.
            try
            {
                state = JsonConvert.DeserializeObject<RateUsState>(json);
            }
            catch (JsonSerializationException e)
            {
                LogService.Log(typeof(RateUsState), Minonix.Core.Logger.LogType.Serialization,
                    "RateUsState deserialization exception: {0}", e);
                return null;
            }

            return state;
        }

        public void Save()
        {
            string json = JsonConvert.SerializeObject(this);
            PlayerPrefs.SetString("TutorialGametime", json);
            // PlayerPrefs.Save writes the change to disk now instead of waiting for a normal
            // application quit.
            PlayerPrefs.Save();
        }
    }
}
