/*
 * Wraps an AudioSource that is added when the object wakes, and tracks playback itself. While a
 * non-looping clip plays, Update adds frame time until the total reaches the clip length, then
 * resets state and raises PlayCompleted with this handler as the sender. SetParameters must run
 * before Play so that the clip and its length are set. Play and Pause rename the GameObject with a
 * [Play] or [Pause] prefix, and the name cached in Awake comes back when playback finishes.
 */
using UnityEngine;
using System;

namespace EscapeEngine
{
    public class SoundHandler : MonoBehaviour
    {
        public event Action<object> PlayCompleted;

        private AudioSource audio;

        private float clipLength;
        private float timeCounter;

        private bool isAudioPlaying;

        private string _name;

        private void Awake()
        {
            audio = gameObject.AddComponent<AudioSource>();
            // The name is cached before any prefix is added, so FinishPlayback can restore it
            // exactly.
            _name = name;
        }

        public void SetParameters(AudioParameters parameters)
        {
            audio.clip = parameters.clip;
            clipLength = parameters.clip.length;
            audio.volume = parameters.volume;
            audio.loop = parameters.loop;
        }

        private void Update()
        {
            // Looping clips never finish here; for them, only Stop raises PlayCompleted.
            if (isAudioPlaying && audio.loop != true)
            {
                // Time.deltaTime follows Time.timeScale. Pause leaves timeCounter as it is, so
                // after Resume the count continues from the earlier total. For example, a 2.5
                // second clip at 50 frames per second finishes after 125 frames.
                timeCounter += Time.deltaTime;
                if (timeCounter >= clipLength)
                {
                    // This only resets state and raises the event; the
                    // GameObject stays alive.
                    FinishPlayback();
                }
            }
        }

        public void Play()
        {
            // Unity's overloaded == reports a destroyed component as null, so calls on a destroyed
            // handler return without effect.
            if (audio == null || this == null)
            {
                return;
            }
            isAudioPlaying = true;
            audio.Play();
            if (audio.volume < 1)
            {
                FadeIn();
            }
            gameObject.name = "[Play] " + _name;
        }

        public void Pause()
        {
            if (audio == null || this == null)
            {
                return;
            }
            isAudioPlaying = false;
            FadeOut();
            gameObject.name = "[Pause] " + _name;
        }

        public void Stop()
        {
            if (audio == null || this == null)
            {
                return;
            }
            audio.Stop();
            // Stopping by hand also raises PlayCompleted, the same as a clip running to its end.
            FinishPlayback();
        }

        public void Resume()
        {
            Play();
        }

        private void FinishPlayback()
        {
            isAudioPlaying = false;
            timeCounter = 0;
            gameObject.name = _name;
            OnPlayCompleted();
        }

        private void FadeIn()
        {
        }

        private void FadeOut()
        {
            audio.Pause();
        }

        private void CheckEndFadeOut()
        {
            if (!isAudioPlaying)
            {
                audio.Pause();
                
            }
        }

        private void OnPlayCompleted()
        {
            if (PlayCompleted != null)
            {
                PlayCompleted(this);
            }
        }

        private void OnDestroy()
        {
        }
    }
}
