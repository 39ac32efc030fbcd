// Stand-in for UnityEngine.GameObject: components, activation with Awake/OnEnable/OnDisable,
// component queries over the hierarchy, messages by name, and lookups by name and tag.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool dontDestroyOnLoad;
        private bool selfActive = true;
        private readonly Transform ownTransform;
        private string objectTag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = Host.buildingAsset;
            ownTransform = new Transform();
            Attach(ownTransform);
            Host.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return ownTransform; }
        }

        public string tag
        {
            get { return objectTag; }
            set { objectTag = value; }
        }

        public bool CompareTag(string tag)
        {
            return objectTag == tag;
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (isDestroyed || isAsset || !selfActive)
                {
                    return false;
                }
                Transform parent = ownTransform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == selfActive || isDestroyed)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            selfActive = value;
            if (wasActive != activeInHierarchy)
            {
                Host.PropagateActivation(this, !wasActive);
            }
        }

        internal void Attach(Component component)
        {
            component.owner = this;
            components.Add(component);
        }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in require.types)
                {
                    if (!required.IsAbstract && GetComponent(required) == null)
                    {
                        AddComponent(required);
                    }
                }
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (activeInHierarchy)
            {
                Host.Awaken(component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        private static bool Matches(Component c, Type type)
        {
            return !c.isDestroyed && type.IsInstanceOfType(c);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (Matches(c, type))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component[] GetComponents(Type type)
        {
            return components.FindAll(c => Matches(c, type)).ToArray();
        }

        public T[] GetComponents<T>()
        {
            return components.FindAll(c => Matches(c, typeof(T))).ConvertAll(c => (T)(object)c).ToArray();
        }

        /// <summary>
        /// Depth-first over this object and its children in sibling order, skipping inactive
        /// objects unless asked.
        /// </summary>
        internal void CollectInChildren(Type type, bool includeInactive, List<Component> result, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (Matches(c, type))
                {
                    result.Add(c);
                    if (firstOnly)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in ownTransform.children)
            {
                if (firstOnly && result.Count > 0)
                {
                    return;
                }
                child.gameObject.CollectInChildren(type, includeInactive, result, firstOnly);
            }
        }

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result, true);
            return result.Count > 0 ? result[0] : null;
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentInChildren<T>(false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result, false);
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, result, false);
            return result.ConvertAll(c => (T)(object)c).ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = ownTransform; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        /// <summary>
        /// Calls the method of that name on every script of this object, disabled ones too.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!c.isDestroyed && Host.Send(c, methodName, value))
                {
                    received = true;
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
            }
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] path = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Host.AllGameObjects())
                {
                    if (root.transform.parent == null && root.name == path[0])
                    {
                        Transform found = root.transform.Find(path[1]);
                        if (found != null && found.gameObject.activeInHierarchy)
                        {
                            return found.gameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in Host.AllGameObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.AllGameObjects())
            {
                if (go.objectTag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
