// Stand-in for the Unity engine's services: time, input, logging, random numbers, application
// facts, saved preferences, JSON, resources and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => EngineHost.FrameTime;
    }

    public static class Input
    {
        internal static Vector3 pointer;
        internal static bool pressed;

        public static Vector3 mousePosition => pointer;

        /// <summary>
        /// Only button 0 is ever reported pressed, while Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && pressed;
    }

    public static class Debug
    {
        /// <summary>
        /// This writes to standard output rather than Unity's console log, so tests can capture it
        /// through Console.SetOut.
        /// </summary>
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) => generator = new System.Random(seed);

        /// <summary>Whole numbers from min up to but not including max.</summary>
        public static int Range(int min, int max) => max <= min ? min : generator.Next(min, max);

        /// <summary>Any value between the two bounds, both included, in either order.</summary>
        public static float Range(float min, float max) => min + (max - min) * (generator.Next(0x1000001) / (float)0x1000000);
    }

    public static class Application
    {
        /// <summary>
        /// These are fixed values, while Unity reads them from the build's player settings. OpenURL
        /// below only prints the URL instead of opening it.
        /// </summary>
        public static string version => "1.0.0";
        public static string identifier => "com.example.campaign";

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class SystemInfo
    {
        public static string deviceModel => "Console";
    }

    /// <summary>Saved preferences, kept in a JSON file the host names; each change is written at once.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        static string loadedPath;

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null || loadedPath != EngineHost.PrefsPath)
                {
                    loadedPath = EngineHost.PrefsPath;
                    values = File.Exists(loadedPath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedPath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v.GetInt32() : defaultValue;

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? v.GetString() : defaultValue;

        public static void SetInt(string key, int value) => Set(key, JsonSerializer.SerializeToElement(value));

        public static void SetString(string key, string value) => Set(key, JsonSerializer.SerializeToElement(value));

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        static void Set(string key, JsonElement value)
        {
            Values[key] = value;
            Write();
        }

        static void Write() => File.WriteAllText(loadedPath, JsonSerializer.Serialize(values));
    }

    /// <summary>JSON over public fields, as the engine's serializer.</summary>
    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json with IncludeFields also writes public properties, which Unity's
        /// JsonUtility skips. It also ignores private [SerializeField] fields, which Unity's
        /// JsonUtility serializes.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
    }

    /// <summary>Reads Resources/&lt;path&gt;.json beside the program: the "class" it names, with its fields.</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            string json = File.ReadAllText(file);
            string className = JsonNode.Parse(json)["class"].GetValue<string>();
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.Name == className && t.IsSubclassOf(typeof(ScriptableObject)));
            var asset = (Object)JsonSerializer.Deserialize(json, type, JsonUtility.Options);
            asset.name = Path.GetFileName(path);
            return asset;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
