// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour (coroutines, Invoke by name) and
// ScriptableObject, as the game's scripts use them.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        /// <summary>
        /// Components that are not Behaviours count as always enabled for messages.
        /// </summary>
        internal virtual bool IsEnabledForMessages
        {
            get { return true; }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return owner.GetComponents(type);
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return owner.GetComponentsInChildren(type, includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return owner.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        [SerializeField]
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (!isDestroyed && awoken && owner.activeInHierarchy)
                {
                    if (value)
                    {
                        Host.Enable(this);
                    }
                    else
                    {
                        Host.Disable(this);
                    }
                }
            }
        }

        internal override bool IsEnabledForMessages
        {
            get { return isEnabled; }
        }
    }

    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// A running coroutine: a stack of enumerators, the innermost on top, and what it waits for.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object waitingFor;
        internal int resumeFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        /// <summary>
        /// Calls the method of that name on this script once the delay has passed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time, -1f);
        }
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject instance = (ScriptableObject)Activator.CreateInstance(type, true);
            instance.name = "";
            Host.Register(instance);
            return instance;
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }
    }
}
