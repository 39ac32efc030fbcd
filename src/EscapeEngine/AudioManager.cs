/*
 * Plays one-shot sounds and a looping background track, each through a SoundHandler on its own
 * child GameObject. Awake builds the music handler and starts it unless music is muted. The mute
 * properties read and write UserPrefs through SettingsSystem; muting pauses the music or stops
 * every playing effect. PlaySound takes a free handler or creates one, and PlayCompleted moves it
 * from the playing list back to the free list. Clips are created once per name and cached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// Plays sound effects by name through pooled SoundHandlers and keeps the background music
    /// loop going. Both mute flags are saved in UserPrefs. Clips are blank placeholders named after
    /// the sound.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private const int SampleRate = 44100;

        private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
        private readonly List<SoundHandler> _freeHandlers = new List<SoundHandler>();
        private readonly List<SoundHandler> _playingHandlers = new List<SoundHandler>();
        private SoundHandler _music;

        private void Awake()
        {
            _music = CreateHandler();
            _music.SetParameters(new AudioParameters { clip = GetClip(GameConstants.BackgroundSound), volume = 1f, loop = true });
            if (!MuteMusic)
            {
                _music.Play();
            }
        }

        public bool MuteMusic
        {
            get { return Prefs.MuteMusic; }
            set
            {
                SavePrefs(prefs => prefs.MuteMusic = value);
                if (value)
                {
                    _music.Pause();
                }
                else
                {
                    _music.Resume();
                }
            }
        }

        public bool MuteSFX
        {
            get { return Prefs.MuteSFX; }
            set
            {
                SavePrefs(prefs => prefs.MuteSFX = value);
                if (value)
                {
                    // Iterates a copy, so a handler that leaves _playingHandlers while being
                    // stopped does not break the enumeration.
                    foreach (SoundHandler handler in _playingHandlers.ToArray())
                    {
                        handler.Stop();
                    }
                }
            }
        }

        private static UserPrefs Prefs
        {
            get { return (UserPrefs)SettingsSystem.UserSettings.Get(typeof(UserPrefs)); }
        }

        /// <summary>
        /// Reads the current UserPrefs, applies the change and writes it back with Set, so the mute
        /// value persists.
        /// </summary>
        private static void SavePrefs(System.Action<UserPrefs> change)
        {
            UserPrefs prefs = Prefs;
            change(prefs);
            SettingsSystem.UserSettings.Set(prefs);
        }

        /// <summary>
        /// Plays the named sound once, unless sound effects are muted.
        /// </summary>
        public void PlaySound(string name)
        {
            if (MuteSFX)
            {
                return;
            }
            SoundHandler handler;
            if (_freeHandlers.Count > 0)
            {
                handler = _freeHandlers[0];
                // Takes the oldest free handler.
                _freeHandlers.RemoveAt(0);
            }
            else
            {
                handler = CreateHandler();
                // Only newly created handlers subscribe, so each handler is hooked to
                // PlayCompleted once, however often it is reused.
                handler.PlayCompleted += HandlerPlayCompleted;
            }
            _playingHandlers.Add(handler);
            handler.SetParameters(new AudioParameters { clip = GetClip(name), volume = 1f, loop = false });
            handler.Play();
        }

        private void HandlerPlayCompleted(object sender)
        {
            SoundHandler handler = (SoundHandler)sender;
            _playingHandlers.Remove(handler);
            _freeHandlers.Add(handler);
        }

        private SoundHandler CreateHandler()
        {
            GameObject go = new GameObject("Sound");
            // Parenting to the manager keeps the handlers in its hierarchy, so they are destroyed
            // along with it.
            go.transform.parent = transform;
            return go.AddComponent<SoundHandler>();
        }

        private AudioClip GetClip(string name)
        {
            AudioClip clip;
            if (!_clips.TryGetValue(name, out clip))
            {
                // Half a second of silent mono audio: 44100 / 2 = 22050 samples at 44100 Hz, not
                // streamed.
                clip = AudioClip.Create(name, SampleRate / 2, 1, SampleRate, false);
                _clips[name] = clip;
            }
            return clip;
        }
    }
}
