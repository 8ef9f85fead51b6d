/*
 * Provides one persistent, lazily created sound object that plays music and sound effects through
 * the main mixer. On creation, Awake loads the mixer from Resources. It then builds two child
 * AudioSources, routes them to the mixer's SFX and Music groups, and creates the AudioManager that
 * controls volumes. Clips are looked up by AudioStatics key or by file name and loaded through
 * HeroesAssetManager. One-shot effects all play on the SFX source. Music plays on the music
 * source, which remembers which key it is playing so that a stop request can be matched against
 * it.
 */
using System.Collections.Generic;
using Minonix.Client.Gui.Views;
using Minonix.Core.Logger;
using Minonix.Utils.Logger;
using UnityEngine;
using UnityEngine.Audio;
using Minonix.Client.Statics;
using Minonix.Client.Common;
using LogType = Minonix.Core.Logger.LogType;

namespace Minonix.Client.Sounds
{
    public class SoundController : MonoBehaviour
    {
        private const string FolderName = "Audio Mixers";
        private const string MainMixer = "MainMixer";

        private const string MusicGroup = "Music";

        private const string SfxGroup = "SFX";
        private static SoundController _instace;

        /// <summary>
        /// Maps each key to an asset path, including its file extension, for HeroesAssetManager. A
        /// key missing from this table makes GetAudioClip log an error and return null.
        /// </summary>
        private readonly Dictionary<AudioStatics, string> _audioStaticsMap = new Dictionary<AudioStatics, string>
        {
            { AudioStatics.MenuMusic, "Audio/sounds/MenuMusic.wav" },
            { AudioStatics.LoseStinger, "Audio/sounds/LoseStinger.wav" },
            { AudioStatics.WinStinger, "Audio/sounds/WinStinger.wav" },
            { AudioStatics.BattleMusic, "Audio/sounds/BattleMusic.mp3" },

            // sfx
            { AudioStatics.CardSelect, "Audio/sfx/ui/CardSelect.wav" },
            { AudioStatics.CardAdd, "Audio/sfx/ui/CardAdd.wav" },
            { AudioStatics.Click, "Audio/sfx/ui/Click.wav" },
            { AudioStatics.SubPanelSelect, "Audio/sfx/ui/SubPanelSelect.wav" },
            { AudioStatics.Turn, "Audio/sfx/ui/Turn.wav" },
            { AudioStatics.PzlBomb, "Audio/sfx/stones/PzlBomb.wav" },
            { AudioStatics.MatchCombo, "Audio/sfx/MatchCombo.wav" },
            { AudioStatics.MatchBreak, "Audio/sfx/MatchBreak.wav" },
            { AudioStatics.ChampionDeath, "Audio/sfx/ChampionDeath.mp3"},
            { AudioStatics.UnitDeath, "Audio/sfx/UnitDeath.mp3" },
            { AudioStatics.SpellDefault, "Audio/sfx/SpellDefault.wav" },
            { AudioStatics.LoadingScreen, "Audio/sounds/LOADING SCREEN.wav"},
        };

        private AudioManager _audioManager;
        private AudioSource _musicAudioSource;
        private AudioStatics _musicStatics;
        private AudioSource _sfxAudioSource;

        public static SoundController Instance
        {
            get
            {
                // AddComponent runs Awake at once, so the mixer, both sources and the AudioManager
                // exist before the instance is returned. DontDestroyOnLoad keeps the object and
                // its AudioListener across scene loads.
                if (_instace == null)
                {
                    var soundController = new GameObject("SoundController");
                    _instace = soundController.AddComponent<SoundController>();
                    soundController.AddComponent<AudioListener>();
                    DontDestroyOnLoad(_instace);
                }
                return _instace;
            }
        }

        public static AudioManager AudioManager
        {
            get { return Instance._audioManager; }
        }

        public AudioClip GetAudioClip(AudioStatics audioClipKey)
        {
            // Null is treated as "no sound" and returns without logging. A missing map entry and
            // an asset that fails to load are both logged, and both end in a null result.
            if (audioClipKey == AudioStatics.Null)
            {
                return null;
            }

            string audioClipPath;
            if (!_audioStaticsMap.TryGetValue(audioClipKey, out audioClipPath))
            {
                LogService.Error(this, "Audio clip key not found: " + audioClipKey);
                return null;
            }

            AudioClip audioClip = HeroesAssetManager.Instance.GetAsset<AudioClip>(audioClipPath);
            if (audioClip == null)
            {
                LogService.Error(this, "No such sound: " + audioClipKey);
            }

            return audioClip;
        }

        public AudioClip GetAudioClip(string audioClipName)
        {
            // Builds the path from the bare name. For example, "Click" becomes
            // "Audio/sfx/Click.wav", which is not the ui subfolder path the enum map uses for
            // Click.
            AudioClip audioClip = HeroesAssetManager.Instance.GetAsset<AudioClip>("Audio/sfx/" + audioClipName + ".wav");
            if (audioClip == null)
            {
                LogService.Error(this, "No such sound: " + audioClipName);
            }

            return audioClip;
        }

        public void PlayOneShot(AudioStatics audioClipName)
        {
            PlayOneShot(GetAudioClip(audioClipName));
        }

        public void PlayOneShot(string audioClipName, float delay = 0.0f)
        {
            if (string.IsNullOrEmpty(audioClipName))
            {
                LogService.Log(this, "Name of audioclip is empty.");
                return;
            }

            PlayOneShot(GetAudioClip(audioClipName));
        }

        public void PlayOneShot(AudioClip clip)
        {
            // A null clip, for example from a failed lookup, is dropped with a warning.
            // PlayOneShot lets overlapping effects share the single SFX source.
            if (clip == null)
            {
                LogService.Warning(this, LogType.Audio, "Audio clip is null.");
                return;
            }
            _sfxAudioSource.PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                LogService.Warning(this, LogType.Audio, "Audio clip is null.");
                return;
            }
            _sfxAudioSource.PlayOneShot(clip, volumeScale);
        }

        public void PlayMusic(AudioStatics audioStatics, bool loop = true)
        {
            // The key is stored before the clip is loaded. Assigning a new clip replaces whatever
            // the music source was playing.
            _musicStatics = audioStatics;
            _musicAudioSource.clip = GetAudioClip(audioStatics);
            _musicAudioSource.loop = loop;
            _musicAudioSource.Play();
        }

        public void StopMusic(AudioStatics audioClipName)
        {
            // Stops only when the given key is the last one passed to PlayMusic, so a stop request
            // for an older track leaves newer music playing.
            if (_musicStatics == audioClipName)
            {
                _musicAudioSource.Stop();
            }
        }

        public void Load()
        {
        }

        private void Awake()
        {
            // The mixer must exist at "Audio Mixers/MainMixer" under a Resources folder. Both
            // sources are created before the AudioManager, which sets mixer parameters as soon as
            // it is constructed.
            var defaultAudioMixer = Resources.Load(FolderName + "/" + MainMixer) as AudioMixer;

            CreateAudioSource(defaultAudioMixer, SfxGroup, out _sfxAudioSource);

            CreateAudioSource(defaultAudioMixer, MusicGroup, out _musicAudioSource);

            _audioManager = new AudioManager(defaultAudioMixer);
        }

        private void CreateAudioSource(AudioMixer audioMixer, string group, out AudioSource audioSource)
        {
            var groupObject = new GameObject(group);
            groupObject.transform.parent = transform;
            groupObject.transform.localPosition = Vector3.zero;
            audioSource = groupObject.AddComponent<AudioSource>();
            // Takes the first group whose path matches the name. If nothing matches, the returned
            // array is empty and indexing it throws, so the mixer must contain Music and SFX
            // groups.
            audioSource.outputAudioMixerGroup = audioMixer.FindMatchingGroups(group)[0];
            if (group == SfxGroup)
            {
                groupObject.AddComponent<tk2dUIAudioManager>();
            }
        }
    }
}
