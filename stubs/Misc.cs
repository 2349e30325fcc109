// Stand-in for the engine's services that the scripts call: Debug (prints a line), PlayerPrefs
// (kept in a file), JsonUtility (hands on to Newtonsoft.Json), and the attributes and enums used.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Host.Print("log", message?.ToString());
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Host.Print("warning", message?.ToString());
        public static void LogError(object message) => Host.Print("error", message?.ToString());
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        /// <summary>
        /// This draws nothing, unlike Unity, where the ray shows in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    /// <summary>Saved in a JSON file, so that saves outlive the program.</summary>
    public static class PlayerPrefs
    {
        static string filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, JToken> values;

        /// <summary>The file that holds the saves; a setting, read from PLAYERPREFS_FILE by default.</summary>
        public static string FilePath
        {
            get => filePath;
            set
            {
                filePath = value;
                values = null;
            }
        }

        static Dictionary<string, JToken> Values => values ??= File.Exists(filePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(filePath))
            : new Dictionary<string, JToken>();

        public static int GetInt(string key) =>
            Values.TryGetValue(key, out JToken v) && v.Type == JTokenType.Integer ? v.Value<int>() : 0;

        public static string GetString(string key) =>
            Values.TryGetValue(key, out JToken v) && v.Type == JTokenType.String ? v.Value<string>() : string.Empty;

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value);

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Set(string key, JToken value)
        {
            Values[key] = value;
            // Each change goes to the file at once, unlike Unity, which holds changes until
            // PlayerPrefs.Save or quitting.
            Save();
        }

        static void Save() => File.WriteAllText(filePath, JsonConvert.SerializeObject(Values, Formatting.Indented));
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldResolver() };

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);

        /// <summary>Public fields and [SerializeField] private ones, without running constructors that take arguments.</summary>
        class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type) =>
                type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)))
                    .Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type type)
            {
                JsonObjectContract contract = base.CreateObjectContract(type);
                if (type.GetConstructor(Type.EmptyTypes) == null)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(type);
                }
                return contract;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped, unlike Unity's HeaderAttribute, which keeps it.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }

    public enum SystemLanguage
    {
        English = 10, Italian = 21
    }
}
