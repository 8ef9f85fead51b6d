/*
 * Wraps a Unity AudioMixer so that master, music and SFX levels can be set as linear values and
 * switched on or off. GetDb turns linear values into decibels, which are written to the exposed
 * mixer parameters MasterVolume, MusicVolume and SFXVolume. The music and SFX on/off flags are
 * kept in PlayerPrefs. The constructor has to load those flags before it reapplies the volumes,
 * because the music and SFX volume setters only reach the mixer while their flag is on.
 */
using Minonix.Client.Common;
using Minonix.Client.Sounds;
using Minonix.Client.Statics;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using UnityEngine;
using UnityEngine.Audio;

namespace Minonix.Client.Sounds
{
    public class AudioManager
    {
        private static AudioManager _instance;
        private bool _isMasterOn;
        private bool _isMusicOn;
        private bool _isSfxOn;

        [SerializeField]
        private AudioMixer _mainMixer;

        private float _masterVolume = 1f;
        private float _musicVolume = 1f;
        private float _sfxVolume = 1f;

        public AudioManager(AudioMixer mainMixer)
        {
            _mainMixer = mainMixer;
            // Runs first so that MusicState and SfxState are set before the volume setters below
            // read them.
            GetSettings();
            MasterVolume = _masterVolume;
            MusicVolume = _musicVolume;
            SfxVolume = _sfxVolume;
        }

        public float MasterVolume
        {
            get { return _masterVolume; }
            set
            {
                _masterVolume = value;
                _mainMixer.SetFloat("MasterVolume", GetDb(_masterVolume));
            }
        }

        public float MusicVolume
        {
            get { return _musicVolume; }
            set
            {
                _musicVolume = value;
                // While music is off, the new level is only stored. It reaches the mixer the next
                // time MusicState is set to true.
                if (MusicState)
                {
                    _mainMixer.SetFloat("MusicVolume", GetDb(_musicVolume));
                }
            }
        }

        public float SfxVolume
        {
            get { return _sfxVolume; }
            set
            {
                _sfxVolume = value;
                if (SfxState)
                {
                    _mainMixer.SetFloat("SFXVolume", GetDb(_sfxVolume));
                }
            }
        }

        public bool MasterState
        {
            get { return _isMasterOn; }
            set
            {
                _isMasterOn = value;
                // Switching off writes GetDb(0), which is the -80 dB floor, and leaves
                // _masterVolume unchanged, so switching back on restores the earlier level.
                _mainMixer.SetFloat("MasterVolume", GetDb(_isMasterOn ? _masterVolume : 0))    ;
            }
        }

        public bool MusicState
        {
            get { return _isMusicOn; }
            set
            {
                _isMusicOn = value;
                _mainMixer.SetFloat("MusicVolume", GetDb(_isMusicOn ? _musicVolume : 0));
                // Saved at once so the choice survives a restart. GetSettings reads the same key
                // and treats a missing key as 1 (on).
                PlayerPrefs.SetInt("isMusicOn", _isMusicOn ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public bool SfxState
        {
            get { return _isSfxOn; }
            set
            {
                _isSfxOn = value;
                _mainMixer.SetFloat("SFXVolume", GetDb(_isSfxOn ? _sfxVolume : 0));
                PlayerPrefs.SetInt("isSfxOn", _isSfxOn ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public AudioMixerGroup GetMixerGroup(HopAudioMixerGroup group)
        {
            return null;
        }

        private static float GetDb(float value)
        {
            // Converts linear gain to decibels. For example, 1 gives 0 dB and 0.5 gives about -6
            // dB. A value of 0 gives negative infinity from Log10, and the clamp raises that to
            // -80 dB.
            var db = 20f * Mathf.Log10(value);
            return db < -80 ? -80 : db;
        }

        private void GetSettings()
        {
            MusicState = PlayerPrefs.GetInt("isMusicOn", 1) > 0;
            SfxState = PlayerPrefs.GetInt("isSfxOn", 1) > 0;
        }
    }
}
