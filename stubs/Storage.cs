// Stand-in for the Unity engine's storage: the data folder, JsonUtility (through Newtonsoft.Json with
// the engine's field rule) and PlayerPrefs (a small key=value file in the data folder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>Where the game keeps its files.</summary>
    public static class Application
    {
        private static string m_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in");

        /// <summary>The data folder (created on use); the host and tests set it.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(m_persistentDataPath);
                return m_persistentDataPath;
            }
            set => m_persistentDataPath = value;
        }
    }

    /// <summary>JSON with the engine's rule: public and [SerializeField] fields only, no properties.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings m_settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        /// <summary>The object's saved fields as JSON.</summary>
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, m_settings);

        /// <summary>Overwrites the fields present in the JSON; arrays are replaced.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite) =>
            JsonConvert.PopulateObject(json, objectToOverwrite, m_settings);

        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    if (t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t))
                    {
                        break;
                    }
                    const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    members.InsertRange(0, t.GetFields(flags).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && IsSaved(f.FieldType)));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            private static bool IsSaved(Type type)
            {
                if (type.IsPrimitive || type.IsEnum || type == typeof(string))
                {
                    return true;
                }
                Type element = type.IsArray && type.GetArrayRank() == 1 ? type.GetElementType()
                    : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
                if (element != null)
                {
                    return !element.IsArray && !(element.IsGenericType && element.GetGenericTypeDefinition() == typeof(List<>)) && IsSaved(element);
                }
                return !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                    && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false);
            }
        }
    }

    /// <summary>Whole numbers kept by key in a small file in the data folder.</summary>
    public static class PlayerPrefs
    {
        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        /// <summary>The stored number, or the default.</summary>
        public static int GetInt(string key, int defaultValue = 0) => Read().TryGetValue(key, out int value) ? value : defaultValue;

        /// <summary>Stores the number and writes the file.</summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = Read();
            all[key] = value;
            File.WriteAllLines(FilePath, all.Select(pair => pair.Key + "=" + pair.Value));
        }

        private static Dictionary<string, int> Read()
        {
            var all = new Dictionary<string, int>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int split = line.LastIndexOf('=');
                    if (split > 0 && int.TryParse(line.Substring(split + 1), out int value))
                    {
                        all[line.Substring(0, split)] = value;
                    }
                }
            }
            return all;
        }
    }
}
