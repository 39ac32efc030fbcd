using UnityEngine;

namespace EscapeEngine
{
    /// <summary>
    /// What a SoundHandler plays: the clip, its volume and whether it loops.
    /// </summary>
    public struct AudioParameters
    {
        public AudioClip clip;
        public float volume;
        public bool loop;
    }
}
