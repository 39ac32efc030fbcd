/*
 * Stores typed settings objects as XML files, cached in memory per type, in two separate stores
 * for application settings and user settings. Each store's static constructor builds a Settings
 * with three inputs: a Resources folder name for defaults, a folder under the persistent data path
 * for current values, and a type-to-file-name map. On first request for a type, Get copies the
 * default TextAsset into the persistent folder if no file exists there, then deserializes that
 * file; later requests return the cached object. Set replaces the cached object for the data's
 * runtime type and rewrites its file. The file goes to the persistent folder, or to the project's
 * Resources folder when isDefault is true.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using EscapeEngine;

namespace SettingsSystem
{
    /// <summary>
    /// Static facade over one Settings instance for app-wide configuration types.
    /// </summary>
    public class ApplicationSettings
    {
        static Settings _settings;

        static ApplicationSettings()
        {
            string defaultSettingsDirectory = "ApplicationSettings";
            string currentSettingsDirectory = Application.persistentDataPath + "/ApplicationSettings";

            // Types missing from this map are stored under type.ToString() plus ".xml", as
            // GetFileNameByType does.
            Dictionary<Type, string> keyNoneFileName = new Dictionary<Type, string>()
            {
                {typeof(PurchaseSettigs),   "PurchaseSettigs"},
                {typeof(AdsSettings),       "AdsSettings"},
                {typeof(AppSettings),       "AppSettings"},
                {typeof(YouTubeSettings),   "YouTubeSettings"},
                {typeof(RateMeSettings),    "RateMeSettings"},
                {typeof(CustomPromotionSettings), "CustomPromotionSettings"},
                {typeof(WalkthroughLinks),  "WalkthroughLinks"},
                {typeof(FontConfig),        "FontConfig"},
                {typeof(BuildDate),        "BuildDate"}
            };

            _settings = new Settings(defaultSettingsDirectory, currentSettingsDirectory, keyNoneFileName);
        }

        /// <summary>
        /// Throws KeyNotFoundException when neither a saved file nor a default resource exists for
        /// the type.
        /// </summary>
        public static object Get(Type type)
        {
            return _settings.Get(type);
        }

        public static void Set(object data)
        {
            _settings.Set(data);
        }

        public static void Set(object data, bool isDefault)
        {
            _settings.Set(data, isDefault);
        }
    }

    /// <summary>
    /// Same facade as ApplicationSettings, but with its own folders, map and cache, so the two
    /// stores never share entries.
    /// </summary>
    public class UserSettings
    {
        static Settings _settings;

        static UserSettings()
        {
            string defaultSettingsDirectory = "UserSettings";
            string currentSettingsDirectory = Application.persistentDataPath + "/UserSettings";

            // Here some file names differ from the type names; for example, ItemSettings is read
            // from and written to CollectedItems.xml.
            Dictionary<Type, string> keyNoneFileName = new Dictionary<Type, string>()
            {
                {typeof(GamePacks),         "PackConfig"},
                {typeof(UserPrefs),         "UserPrefs"},
                {typeof(UserData),          "UserData"},
                {typeof(ItemSettings),      "CollectedItems"}
            };

            _settings = new Settings(defaultSettingsDirectory, currentSettingsDirectory, keyNoneFileName);
        }

        public static object Get(Type type)
        {
            return _settings.Get(type);
        }

        public static void Set(object data)
        {
            _settings.Set(data);
        }

        public static void Set(object data, bool isDefault)
        {
            _settings.Set(data, isDefault);
        }
    }


    /// <summary>
    /// Per-type cache backed by XML files. Keys are runtime types, so a subclass instance passed to
    /// Set is cached and saved under its own type, not under the base type.
    /// </summary>
    class Settings
    {
        const string fileExtension = "xml";

        protected string defaultSettingsDirectory = "";
        protected string currentSettingsDirectory = "";
        protected Dictionary<Type, string> keyNoneFileName;
        
        private Dictionary<Type, object> noneKeyDictionary = null;
        private bool isInited = false;

        

        public Settings(string defaultSettingsDirectory, string currentSettingsDirectory, Dictionary<Type, string> keyNoneFileName)
        {
            this.defaultSettingsDirectory = defaultSettingsDirectory;
            this.currentSettingsDirectory = currentSettingsDirectory;
            this.keyNoneFileName = keyNoneFileName;
        }

        public object Get(Type type)
        {            
            return GetFromDictionary(type);
        }

        /// <summary>
        /// The cache is updated before the write, so if the write throws, Get still returns the new
        /// object from this Settings object.
        /// </summary>
        public void Set(object data)
        {            
            SaveToDictionary(data);
            SaveToFile(data, false);
        }        

        /// <summary>
        /// With isDefault true, the file goes to Application.dataPath/Resources/&lt;default
        /// folder&gt;. Unlike the persistent folder, that directory is not created if it is
        /// missing.
        /// </summary>
        public void Set(object data, bool isDefault)
        {
            SaveToDictionary(data);
            SaveToFile(data, isDefault);
        }

        /// <summary>
        /// Example: for AdsSettings in the application store, this looks for
        /// &lt;persistentDataPath&gt;/ApplicationSettings/AdsSettings.xml. If that file is missing,
        /// it first copies in the TextAsset at ApplicationSettings/AdsSettings. Returns false when
        /// no default exists, when the copy fails, or when deserialization throws; only the last
        /// case is logged.
        /// </summary>
        private bool TryLoadData(Type type)
        {
            string fileName = null;
            string currentFullFileName = null; 

            fileName = GetFileNameByType(type);
            currentFullFileName = Path.Combine(currentSettingsDirectory, fileName);

            if (!File.Exists(currentFullFileName))
            {
                // Resources.Load paths are relative to a Resources folder and omit the extension,
                // hence the stripped file name and the forward slash.
                string resourseFileName = defaultSettingsDirectory + "/" + Path.GetFileNameWithoutExtension(fileName);

                var fileAsset = Resources.Load(resourseFileName, typeof(TextAsset)) as TextAsset;

                if (fileAsset == null)                
                    return false;
                
                if (!Directory.Exists(currentSettingsDirectory))                
                    Directory.CreateDirectory(currentSettingsDirectory);
                
                try
                {                    
                    using (StreamWriter sw = new StreamWriter(currentFullFileName, false, System.Text.Encoding.UTF8))
                    {
                        sw.Write(fileAsset.text);
                    }
                }
                catch (Exception)
                {                    
                    return false;
                }
                finally
                {                    
                    // Runs on both success and failure; the text has already been copied out, so
                    // the asset can be released.
                    Resources.UnloadAsset(fileAsset);
                }
            }
            
            try
            {
                using (FileStream fs = new FileStream(currentFullFileName, FileMode.Open))
                {
                    using (StreamReader sr = new StreamReader(fs, System.Text.Encoding.UTF8))
                    {
                        // The serializer is built from the requested type, so the file's root
                        // element must match that type.
                        var xmlSerializer = new XmlSerializer(type);
                        var data = xmlSerializer.Deserialize(sr);

                        SaveToDictionary(data);
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return false;    
            }

            return true;
        }

        private object GetFromDictionary(Type type)
        {
            // Loads from disk when the cache does not exist yet or lacks the type. Once a type is
            // cached, its file is not read again for the life of this Settings object, so outside
            // edits to the file go unseen.
            if ((isInited == false && noneKeyDictionary == null) || !noneKeyDictionary.ContainsKey(type))
            {
                if (!TryLoadData(type))
                    throw new KeyNotFoundException(string.Format("For type {0} data not found", type.ToString()));
            }

            return noneKeyDictionary[type];
        }

        private void SaveToDictionary(object data)
        {
            if (noneKeyDictionary == null)
                noneKeyDictionary = new Dictionary<Type, object>();

            // A later value of the same runtime type replaces the earlier one.
            noneKeyDictionary[data.GetType()] = data;
        }

        private void SaveToFile(object data, bool isDefault)
        {
            string directory;

            if (isDefault)
            {
                directory = Path.Combine(Path.Combine(Application.dataPath, "Resources"), defaultSettingsDirectory);
            }
            else
            {
                directory = currentSettingsDirectory;

                if (!Directory.Exists(currentSettingsDirectory))
                    Directory.CreateDirectory(currentSettingsDirectory);
            }

            string fileName = null;
            
            fileName = GetFileNameByType(data.GetType());

            // FileMode.Create truncates an existing file, so each save fully replaces the previous
            // XML.
            using (FileStream fs = new FileStream(Path.Combine(directory, fileName), FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
                {
                    var xmlSerializer = new XmlSerializer(data.GetType());
                    xmlSerializer.Serialize(sw, data);
                }
            }
        }

        /// <summary>
        /// Example: with the user map, typeof(UserPrefs) gives "UserPrefs.xml". An unmapped type
        /// uses its namespace-qualified name followed by ".xml".
        /// </summary>
        private string GetFileNameByType(Type type)
        {
            if (keyNoneFileName.ContainsKey(type))
                return keyNoneFileName[type] + "." + fileExtension;
            else
                return type.ToString() + "." + fileExtension;
        }        
    }   
}
