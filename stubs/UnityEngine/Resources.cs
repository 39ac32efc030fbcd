// Stand-in for UnityEngine.Resources and TextAsset. Assets are read from the Resources folder
// beside the program: text files (.xml, .txt, .bytes, .csv, .json) load as TextAsset, images as
// Texture2D, and prefabs (.prefab) are a plain XML tree of GameObjects, their components and
// serialized fields, references written as paths inside the prefab:
//   <GameObject name="Alert" active="false" tag="Untagged" layer="0" position="0,0,0">
//     <Component type="Some.Script" enabled="true">
//       <Field name="label" ref="Caption" />   <Field name="count" value="3" />
//       <Field name="items"><Item ref="A" /><Item ref="B" /></Field>
//     </Component>
//     <GameObject name="Caption"> ... </GameObject>
//   </GameObject>
// A field name may also name a writable property.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] bytes)
        {
            data = bytes;
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Only these extensions load as TextAsset in this stub; Unity also imports other text
        /// files, such as .html, .htm and .yaml, as TextAsset.
        /// </summary>
        private static readonly string[] TextExtensions = { ".xml", ".txt", ".bytes", ".csv", ".json" };
        /// <summary>
        /// Only .png and .jpg files load as Texture2D here, while Unity imports more image formats,
        /// such as .tga, .psd and .bmp.
        /// </summary>
        private static readonly string[] ImageExtensions = { ".png", ".jpg" };
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        public static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null)
            {
                return asset;
            }
            string basePath = Path.Combine(Folder, path);
            string textFile = FindFile(basePath, TextExtensions);
            string imageFile = FindFile(basePath, ImageExtensions);
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(basePath + ".prefab"))
            {
                asset = LoadPrefab(basePath + ".prefab");
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && textFile != null)
            {
                asset = new TextAsset(File.ReadAllBytes(textFile));
            }
            else if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)) && imageFile != null)
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(File.ReadAllBytes(imageFile));
                asset = texture;
            }
            if (asset == null)
            {
                return null;
            }
            asset.name = Path.GetFileName(path);
            loaded[key] = asset;
            return asset;
        }

        private static string FindFile(string basePath, string[] extensions)
        {
            foreach (string extension in extensions)
            {
                if (File.Exists(basePath + extension))
                {
                    return basePath + extension;
                }
            }
            return null;
        }

        /// <summary>
        /// This only drops the object from the load cache, so a later Load of that path builds a
        /// new object; Unity instead frees the asset's data and loads it again from disk when it is
        /// next used.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (KeyValuePair<string, Object> pair in new List<KeyValuePair<string, Object>>(loaded))
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    loaded.Remove(pair.Key);
                }
            }
        }

        /// <summary>
        /// Every live object of the type, inactive ones included, in an array of that type.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = Host.FindObjects(type, true);
            Array result = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++)
            {
                result.SetValue(found[i], i);
            }
            return (Object[])result;
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return (T[])FindObjectsOfTypeAll(typeof(T));
        }

        internal static void Reset()
        {
            loaded.Clear();
        }

        internal static Type FindType(string name)
        {
            Type type;
            if (typeCache.TryGetValue(name, out type))
            {
                return type;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(name);
                if (type != null)
                {
                    break;
                }
            }
            if (type == null)
            {
                throw new TypeLoadException("Prefab names an unknown type " + name);
            }
            typeCache[name] = type;
            return type;
        }

        private static GameObject LoadPrefab(string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            List<KeyValuePair<Component, XmlElement>> pending = new List<KeyValuePair<Component, XmlElement>>();
            bool wasBuildingAsset = Host.buildingAsset;
            Host.buildingAsset = true;
            GameObject root;
            try
            {
                root = BuildObject(doc.DocumentElement, null, pending);
            }
            finally
            {
                Host.buildingAsset = wasBuildingAsset;
            }
            foreach (KeyValuePair<Component, XmlElement> entry in pending)
            {
                foreach (XmlElement field in entry.Value.SelectNodes("Field"))
                {
                    SetMember(entry.Key, field, root);
                }
            }
            return root;
        }

        private static GameObject BuildObject(XmlElement element, Transform parent, List<KeyValuePair<Component, XmlElement>> pending)
        {
            GameObject go = new GameObject(element.GetAttribute("name"));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            if (element.HasAttribute("active"))
            {
                go.SetActive(bool.Parse(element.GetAttribute("active")));
            }
            if (element.HasAttribute("tag"))
            {
                go.tag = element.GetAttribute("tag");
            }
            if (element.HasAttribute("layer"))
            {
                go.layer = int.Parse(element.GetAttribute("layer"), CultureInfo.InvariantCulture);
            }
            if (element.HasAttribute("position"))
            {
                go.transform.localPosition = (Vector3)Parse(element.GetAttribute("position"), typeof(Vector3));
            }
            if (element.HasAttribute("rotation"))
            {
                go.transform.localRotation = Quaternion.Euler((Vector3)Parse(element.GetAttribute("rotation"), typeof(Vector3)));
            }
            if (element.HasAttribute("scale"))
            {
                go.transform.localScale = (Vector3)Parse(element.GetAttribute("scale"), typeof(Vector3));
            }
            foreach (XmlNode node in element.ChildNodes)
            {
                XmlElement child = node as XmlElement;
                if (child == null)
                {
                    continue;
                }
                if (child.Name == "Component")
                {
                    Type type = FindType(child.GetAttribute("type"));
                    Component component = go.GetComponent(type);
                    if (component == null || component.GetType() != type)
                    {
                        component = go.AddComponent(type);
                    }
                    if (child.HasAttribute("enabled") && component is Behaviour)
                    {
                        ((Behaviour)component).enabled = bool.Parse(child.GetAttribute("enabled"));
                    }
                    pending.Add(new KeyValuePair<Component, XmlElement>(component, child));
                }
                else if (child.Name == "GameObject")
                {
                    BuildObject(child, go.transform, pending);
                }
            }
            return go;
        }

        private static void SetMember(Component component, XmlElement field, GameObject root)
        {
            string name = field.GetAttribute("name");
            FieldInfo info = Cloner.FindField(component.GetType(), name);
            PropertyInfo property = info == null ? component.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
            if (info == null && (property == null || !property.CanWrite))
            {
                throw new MissingMemberException(component.GetType().FullName, name);
            }
            Type type = info != null ? info.FieldType : property.PropertyType;
            object value = ReadValue(field, type, root);
            if (info != null)
            {
                info.SetValue(component, value);
            }
            else
            {
                property.SetValue(component, value, null);
            }
        }

        private static object ReadValue(XmlElement element, Type type, GameObject root)
        {
            if (element.HasAttribute("ref"))
            {
                string path = element.GetAttribute("ref");
                Transform target = path == "" || path == "." ? root.transform : root.transform.Find(path);
                if (target == null)
                {
                    throw new ArgumentException("Prefab reference to a missing object " + path);
                }
                if (type == typeof(GameObject) || type == typeof(Object))
                {
                    return target.gameObject;
                }
                return target.gameObject.GetComponent(type);
            }
            if (element.HasAttribute("value"))
            {
                return Parse(element.GetAttribute("value"), type);
            }
            Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
            IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (XmlElement item in element.SelectNodes("Item"))
            {
                items.Add(ReadValue(item, elementType, root));
            }
            if (!type.IsArray)
            {
                return items;
            }
            Array array = Array.CreateInstance(elementType, items.Count);
            items.CopyTo(array, 0);
            return array;
        }

        private static object Parse(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color))
            {
                string[] parts = text.Split(',');
                float[] n = new float[4];
                for (int i = 0; i < parts.Length; i++)
                {
                    n[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
                }
                if (type == typeof(Vector2))
                {
                    return new Vector2(n[0], n[1]);
                }
                if (type == typeof(Color))
                {
                    return new Color(n[0], n[1], n[2], parts.Length > 3 ? n[3] : 1f);
                }
                return new Vector3(n[0], n[1], n[2]);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
