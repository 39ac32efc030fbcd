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

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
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

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component[] GetComponents(Type type)
        {
            return owner.GetComponents(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public Component GetComponentInChildren(Type type)
        {
            return owner.GetComponentInChildren(type);
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return owner.GetComponentsInChildren(type, includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return owner.GetComponentsInChildren(type);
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

        public T[] GetComponentsInParent<T>()
        {
            return owner.GetComponentsInParent<T>();
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            owner.SendMessage(methodName, value, options);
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

        public bool isActiveAndEnabled
        {
            get { return isEnabled && owner.activeInHierarchy; }
        }

        internal override bool IsEnabledForMessages
        {
            get { return isEnabled; }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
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
        internal readonly IEnumerator routine;
        internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object waitingFor;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            stack.Push(routine);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Host.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)Host.Call(this, methodName));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Host.StopCoroutines(this, c => c == routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Host.StopCoroutines(this, c => c.routine == routine);
        }

        public void StopAllCoroutines()
        {
            Host.StopCoroutines(this, c => true);
        }

        /// <summary>
        /// Calls the method of that name on this script once the delay has passed.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            Host.Invoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Host.Invoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Host.CancelInvoke(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Host.CancelInvoke(this, methodName);
        }

        public bool IsInvoking(string methodName)
        {
            return Host.IsInvoking(this, methodName);
        }

        public static void print(object message)
        {
            Debug.Log(message);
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
