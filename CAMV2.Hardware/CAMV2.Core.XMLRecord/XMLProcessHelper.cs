using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CAMV2.Core.XMLRecord
{
    /// <summary>
    /// Saves and loads the record files (JSON and XML). A file that cannot be read is moved to its damaged-file path
    /// and the value is left as it was.
    /// </summary>
    public static class XMLProcessHelper
    {
        /// <summary>
        /// One lock is shared by every save and load here, so within this process a file is never
        /// written while another thread reads or moves it.
        /// </summary>
        private static readonly object _lock = new object();

        public static void SaveJsonRecord<T>(T record, string path)
        {
            lock (_lock)
            {
                File.WriteAllText(path, JsonConvert.SerializeObject(record, Formatting.Indented));
            }
        }

        /// <summary>
        /// No file: record keeps its value. A file that fails to read or parse is moved to
        /// damagedPath and record also keeps its value. For a reference type, a file holding only
        /// JSON null sets record to null.
        /// </summary>
        public static void LoadJsonRecord<T>(ref T record, string path, string damagedPath)
        {
            lock (_lock)
            {
                if (!File.Exists(path)) return;
                try
                {
                    record = JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
                }
                catch (Exception)
                {
                    MoveToDamaged(path, damagedPath);
                }
            }
        }

        public static void DeserializeSettings<T>(ref T record, string path, string damagedPath)
        {
            LoadJsonRecord(ref record, path, damagedPath);
        }

        public static T JObjectToStructure<T>(string json)
        {
            return JObject.Parse(json).ToObject<T>();
        }

        public static void SaveXMLRecord<T>(T record, string path)
        {
            lock (_lock)
            {
                // StreamWriter truncates an existing file, so the new record fully replaces the
                // old one.
                using (var writer = new StreamWriter(path))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, record);
                }
            }
        }

        public static void SaveXMLRecord<T>(List<T> records, string path)
        {
            SaveXMLRecord<List<T>>(records, path);
        }

        public static void LoadXMLRecord<T>(ref T record, string path, string damagedPath)
        {
            lock (_lock)
            {
                if (!File.Exists(path)) return;
                try
                {
                    using (var reader = new StreamReader(path))
                    {
                        record = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                    }
                }
                catch (Exception)
                {
                    MoveToDamaged(path, damagedPath);
                }
            }
        }

        public static void LoadXMLRecord<T>(ref List<T> records, string path, string damagedPath)
        {
            LoadXMLRecord<List<T>>(ref records, path, damagedPath);
        }

        public static void DeleteFile(string path)
        {
            if (File.Exists(path)) File.Delete(path);
        }

        public static void DeleteFolder(string path)
        {
            if (Directory.Exists(path)) Directory.Delete(path, true);
        }

        private static void MoveToDamaged(string path, string damagedPath)
        {
            // File.Move throws when the target exists, so an older damaged copy is removed first.
            // Only the latest bad file is kept.
            if (File.Exists(damagedPath)) File.Delete(damagedPath);
            File.Move(path, damagedPath);
        }
    }

    public static class DeepCloneHelper
    {
        /// <summary>
        /// Auto writes a type name wherever the runtime type differs from the declared one, so
        /// derived members inside the object come back as the same types.
        /// </summary>
        private static readonly JsonSerializerSettings _settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>
        /// Copy through JSON; the copy has the runtime type of the source.
        /// </summary>
        public static T DeepClone<T>(this T source)
        {
            // A null source gives default, since GetType below would throw on it.
            if (source == null) return default(T);
            return (T)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(source, _settings), source.GetType(), _settings);
        }
    }
}
