// Stand-in for UnityEngine.Object and the serialization attributes: identity, names, the
// destroyed-equals-null rule, Destroy at the end of the frame, Instantiate that clones a tree and
// rewires the references inside it, and the scene queries the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;

        private readonly int instanceId = ++nextInstanceId;
        private string objectName = "";

        internal bool isDestroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        /// <summary>
        /// As in Unity, a destroyed object equals null.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return CompareObjects(this, (Object)other);
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.isDestroyed;
        }

        private static bool CompareObjects(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b)
        {
            return CompareObjects(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !CompareObjects(a, b);
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        /// <summary>
        /// The object goes at the end of the frame (or once the delay has passed); OnDisable and
        /// OnDestroy run then.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Host.ScheduleDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            DestroyImmediate(obj, false);
        }

        /// <summary>
        /// allowDestroyingAssets is ignored and the object is destroyed either way. Unity refuses
        /// to destroy an asset unless this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (!IsNull(obj))
            {
                Host.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go != null)
            {
                go.transform.root.gameObject.dontDestroyOnLoad = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Host.FindObjects(type, false))
            {
                return o;
            }
            return null;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray();
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return Cloner.Instantiate(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;

        public RequireComponent(Type requiredComponent)
        {
            types = new[] { requiredComponent };
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
