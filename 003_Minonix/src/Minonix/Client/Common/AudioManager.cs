/*
 * Keeps one persistent audio-settings object that turns master, music and sound-effect volumes,
 * given as linear 0–1 values, into decibel levels on an AudioMixer's exposed parameters. The
 * Instance getter creates it on first use from a Resources prefab. Start then reads the saved
 * on/off flags and pushes every level to the mixer. Switching a channel off drives its mixer level
 * to the -80 dB floor but keeps its volume value, so switching it back on restores that level.
 */
namespace Minonix.Client.Common {
    using UnityEngine;

    [AddComponentMenu("Minonix/Common/AudioManager")]
    public class AudioManager : MonoBehaviour {



        private static AudioManager _instance;
        private float _masterVolume = 1f;
        private float _musicVolume = 1f;
        private float _sfxVolume = 1f;
        private bool _isMusicOn = false;
        private bool _isSfxOn = false;
        public static AudioManager Instance
        {
            get
            {
                CheckForInstance();
                return _instance;
            }
        }

        private void Awake() {
            // A copy that wakes after the getter has already created the shared instance removes
            // its whole GameObject.
            if (_instance != null) {
                Debug.LogWarning("AudioManager instance is not unique");
                Destroy(this.gameObject);
            }
        }

        [SerializeField]
        private UnityEngine.Audio.AudioMixer _mainMixer;

        public float MasterVolume
        {
            get
            {
                return _masterVolume;
            }
            set
            {
                _masterVolume = value;
               _mainMixer.SetFloat("MasterVolume", GetDB(_masterVolume));
            }
        }

        public float MusicVolume
        {
            get
            {
                return _musicVolume;
            }
            set
            {
                // While music is off, the new value is only stored, and it reaches the mixer when
                // MusicState is set back to true.
                _musicVolume = value;
              
                    if (MusicState)
                    {
                        _mainMixer.SetFloat("MusicVolume", GetDB(_musicVolume));
                    }
            }
        }

        public float SfxVolume
        {
            get
            {
                return _sfxVolume;
            }
            set
            {
                _sfxVolume = value;
             
                if (SfxState)
                {
                    _mainMixer.SetFloat("SFXVolume", GetDB(_sfxVolume));
                }
            }
        }

        public bool MusicState
        {
            get
            {
                return _isMusicOn;
            }
            set
            {
                _isMusicOn = value;
                
                // Off passes 0 to GetDB, which yields the -80 dB floor, and the choice is saved to
                // PlayerPrefs at once.
                _mainMixer.SetFloat("MusicVolume", GetDB(_isMusicOn ? _musicVolume:0));
                PlayerPrefs.SetInt("isMusicOn", _isMusicOn ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        public bool SfxState
        {
            get
            {
                return _isSfxOn;
            }
            set
            {
                _isSfxOn = value;
                _mainMixer.SetFloat("SFXVolume", GetDB(_isSfxOn ? _sfxVolume : 0));
                PlayerPrefs.SetInt("isSfxOn", _isSfxOn ? 1 : 0);
                PlayerPrefs.Save();
            }
        }

        void Start()
        {
            // Only the on/off flags come from PlayerPrefs, defaulting to on, and their setters
            // already write the mixer; the volume fields start at 1 and are re-sent below.
            GetSettings();

            MasterVolume = _masterVolume;
            MusicVolume = _musicVolume;
            SfxVolume = _sfxVolume;
            DontDestroyOnLoad(gameObject);
        }

        public void Load()
        {
          
        }

        private static void CheckForInstance()
        {
            if (_instance != null)
            {
                return;
            }
            // Loads the prefab whose Resources path equals the class name and keeps a clone, so a
            // prefab with that name must exist.
            AudioManager c = Resources.Load<AudioManager>(typeof(AudioManager).Name);
            _instance = Instantiate(c);
        }

        private void GetSettings()
        {
            MusicState = PlayerPrefs.GetInt("isMusicOn", 1) > 0;
            SfxState = PlayerPrefs.GetInt("isSfxOn", 1)>0;
        }

        private static float GetDB(float value)
        {
            float result;
            // Linear gain to decibels: 1 gives 0 dB and 0.5 about -6 dB, while 0 gives negative
            // infinity, which the clamp turns into -80 dB.
            result = 20f * Mathf.Log10(value);
            if (result < -80f)
            {
                result = -80f;
            }
            return result;
        }
    }
}
