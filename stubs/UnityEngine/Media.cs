// Stand-in for UnityEngine's legacy Animation (clips with transform curves and events, states that
// can be paused), AudioSource/AudioClip, ParticleSystem, Renderer, Texture2D and the immediate
// GUI. Nothing is drawn or heard: each keeps the state a device would show, and the animation
// really moves the transform so that scripts polling it see the change. Art and sound are blank.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        ClampForever = 8
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// Keys joined by straight lines.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        /// <summary>
        /// The curve runs in straight lines between neighbouring keys and holds the first and last
        /// values outside them. Unity instead follows each key's tangents and applies the curve's
        /// pre- and post-wrap modes, so values between keys can differ from Unity's.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1];
                    Keyframe b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
        public AnimationState animationState { get; internal set; }

        public override string ToString()
        {
            return "AnimationEvent " + functionName + " at " + time;
        }
    }

    /// <summary>
    /// Curves over the transform's localPosition, localEulerAngles and localScale components
    /// ("localPosition.x" and so on), and events sent by name when their time passes.
    /// </summary>
    public sealed class AnimationClip : Object
    {
        internal readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public WrapMode wrapMode = WrapMode.Once;

        public float length
        {
            get
            {
                float end = 0f;
                foreach (AnimationCurve curve in curves.Values)
                {
                    if (curve.keys.Length > 0)
                    {
                        end = Mathf.Max(end, curve.keys[curve.keys.Length - 1].time);
                    }
                }
                foreach (AnimationEvent e in events)
                {
                    end = Mathf.Max(end, e.time);
                }
                return end;
            }
        }

        /// <summary>
        /// Only propertyName is kept, so relativePath and type are ignored. A curve meant for a
        /// child object or another component lands on the animated transform itself, whereas Unity
        /// binds it to that path and type.
        /// </summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            curves[propertyName] = curve;
        }

        internal void Apply(Transform target, float time)
        {
            Vector3 position = target.localPosition;
            Vector3 euler = target.localEulerAngles;
            Vector3 scale = target.localScale;
            bool rotated = false;
            foreach (KeyValuePair<string, AnimationCurve> pair in curves)
            {
                string[] parts = pair.Key.Split('.');
                int axis = parts[1] == "x" ? 0 : parts[1] == "y" ? 1 : 2;
                float value = pair.Value.Evaluate(time);
                if (parts[0] == "localPosition")
                {
                    position[axis] = value;
                }
                else if (parts[0] == "localEulerAngles")
                {
                    euler[axis] = value;
                    rotated = true;
                }
                else if (parts[0] == "localScale")
                {
                    scale[axis] = value;
                }
            }
            target.localPosition = position;
            target.localScale = scale;
            if (rotated)
            {
                target.localRotation = Quaternion.Euler(euler);
            }
        }
    }

    /// <summary>
    /// A clip's playback on one Animation: enabled means it is playing; disabling it pauses at its
    /// time.
    /// </summary>
    public sealed class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name { get; internal set; }
        public bool enabled;
        public float time;
        public float speed = 1f;
        public WrapMode wrapMode;

        public float length
        {
            get { return clip.length; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        public AnimationState this[string name]
        {
            get { return states.Find(s => s.name == name); }
        }

        public bool isPlaying
        {
            get { return states.Exists(s => s.enabled); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { clip = clip, name = newName, wrapMode = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode });
        }

        public bool Play()
        {
            if (clip == null)
            {
                return false;
            }
            if (this[clip.name] == null)
            {
                AddClip(clip, clip.name);
            }
            return Play(clip.name);
        }

        /// <summary>
        /// Starts the named clip from its beginning and stops the others.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in states)
            {
                other.enabled = false;
            }
            state.time = 0f;
            state.enabled = true;
            state.clip.Apply(transform, 0f);
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState state in states)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return states.ToArray().GetEnumerator();
        }

        private void OnEnable()
        {
            if (playAutomatically && clip != null && !isPlaying)
            {
                Play();
            }
        }

        internal void Sample(float deltaTime)
        {
            foreach (AnimationState state in states.ToArray())
            {
                if (!state.enabled)
                {
                    continue;
                }
                float from = state.time;
                float to = from + deltaTime * state.speed;
                float length = state.length;
                bool loops = state.wrapMode == WrapMode.Loop;
                bool ended = !loops && state.wrapMode != WrapMode.ClampForever && to >= length;
                if (ended)
                {
                    to = length;
                }
                state.clip.Apply(transform, loops && length > 0f ? to % length : to);
                foreach (AnimationEvent e in state.clip.events)
                {
                    if (e.time > from && e.time <= to || (from == 0f && e.time == 0f))
                    {
                        e.animationState = state;
                        gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
                    }
                }
                state.time = loops && length > 0f ? to % length : to;
                if (ended)
                {
                    state.enabled = false;
                }
            }
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        /// <summary>
        /// A silent clip of the given number of samples.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        public float time { get; set; }

        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0f;
        }

        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        private void OnDisable()
        {
            isPlaying = false;
        }

        internal void Advance(float deltaTime)
        {
            if (!isPlaying)
            {
                return;
            }
            time += deltaTime;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        private bool autoPlay = true;
        [SerializeField]
        private bool emitting = true;

        public bool isPlaying { get; private set; }

        public bool playOnAwake
        {
            get { return autoPlay; }
            set { autoPlay = value; }
        }

        public bool enableEmission
        {
            get { return emitting; }
            set { emitting = value; }
        }

        public int particleCount { get; private set; }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            isPlaying = true;
            // Play sets a fixed count of 1 (or 0 when emission is off). In Unity the count grows
            // as particles are emitted and falls as they die.
            particleCount = emitting ? 1 : 0;
            ForChildren(withChildren, p => p.Play(false));
        }

        public void Stop(bool withChildren)
        {
            isPlaying = false;
            ForChildren(withChildren, p => p.Stop(false));
        }

        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            particleCount = 0;
            ForChildren(withChildren, p => p.Clear(false));
        }

        private void ForChildren(bool withChildren, Action<ParticleSystem> action)
        {
            if (!withChildren)
            {
                return;
            }
            foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
            {
                if (!ReferenceEquals(p, this))
                {
                    action(p);
                }
            }
        }

        private void OnEnable()
        {
            if (autoPlay)
            {
                Play(false);
            }
        }

        private void OnDisable()
        {
            isPlaying = false;
        }
    }

    public class Renderer : Component
    {
        public int sortingOrder;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>
    /// Keeps the bytes it loads and reads the size from a PNG or JPEG header.
    /// </summary>
    public sealed class Texture2D : Texture
    {
        private byte[] data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] bytes)
        {
            int w;
            int h;
            if (bytes == null || !ReadSize(bytes, out w, out h))
            {
                width = 8;
                height = 8;
                return false;
            }
            data = bytes;
            width = w;
            height = h;
            return true;
        }

        private static bool ReadSize(byte[] b, out int w, out int h)
        {
            w = 0;
            h = 0;
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return true;
            }
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length && b[i] == 0xFF)
                {
                    int marker = b[i + 1];
                    int size = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        h = (b[i + 5] << 8) | b[i + 6];
                        w = (b[i + 7] << 8) | b[i + 8];
                        return true;
                    }
                    i += 2 + size;
                }
            }
            return false;
        }

        /// <summary>
        /// Nothing happens here. Unity uploads the texture's pixel changes to the GPU at this
        /// point, but this stub keeps no pixels beyond the bytes last loaded.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// This hands back the loaded bytes unchanged: JPEG input stays JPEG, and the result is
        /// null if nothing was loaded. Unity encodes the texture's pixels into a new PNG.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return data;
        }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>
    /// Immediate-mode GUI: the labels drawn in the current frame are kept in drawnLabels.
    /// </summary>
    public static class GUI
    {
        public static readonly List<string> drawnLabels = new List<string>();

        internal static void BeginFrame()
        {
            drawnLabels.Clear();
        }

        /// <summary>
        /// Only the text is recorded; position and style are ignored and nothing is drawn. Unity
        /// lays out and renders the label with them.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style)
        {
            drawnLabels.Add(text);
        }
    }
}
