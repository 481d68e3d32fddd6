// Stand-in for Unity's Input, Time, Debug, Application, Cursor, Resources, TextAsset and
// JsonUtility: input and the save folder are set by the host, Debug writes Player.log there,
// JsonUtility hands its work to Newtonsoft.Json. Not the real engine.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// These members take default enum values counting up from 0, unlike Unity's KeyCode, where
    /// Space is 32, so a cast between KeyCode and int gives a different number than in Unity.
    /// </summary>
    public enum KeyCode
    {
        Space, Escape, LeftArrow, RightArrow,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> before = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void EndFrame()
        {
            before.Clear();
            before.UnionWith(held);
        }

        internal static void Reset()
        {
            held.Clear();
            before.Clear();
            axes.Clear();
        }

        /// <summary>Unity's key names as the scripts use them: "space", "a", "1".</summary>
        internal static KeyCode Parse(string name)
        {
            if (name == "space") return KeyCode.Space;
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToUpperInvariant(name[0]) - 'A');
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        /// <summary>
        /// Unity throws an ArgumentException for an axis not set up in the Input Manager, but here
        /// any unknown name reads 0.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    /// <summary>A fixed step of 1/60 s per frame.</summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float unscaledDeltaTime => 1f / 60f;
        public static float deltaTime => unscaledDeltaTime * timeScale;
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = ".";
    }

    /// <summary>Writes to Player.log in the save folder and counts errors.</summary>
    public static class Debug
    {
        static StreamWriter log;
        internal static int errors;

        internal static void Open(string folder)
        {
            log?.Dispose();
            Directory.CreateDirectory(folder);
            log = new StreamWriter(Path.Combine(folder, "Player.log"), false);
            errors = 0;
        }

        internal static void Flush() => log?.Flush();

        static void Write(string kind, object message) => log?.WriteLine(kind + (message == null ? "Null" : message.ToString()));

        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message)
        {
            errors++;
            Write("Error: ", message);
        }
        public static void LogException(Exception exception)
        {
            if (exception is System.Reflection.TargetInvocationException t && t.InnerException != null) exception = t.InnerException;
            LogError(exception);
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public class TextAsset : Object
    {
        readonly string m_text;
        public TextAsset(string text) { m_text = text; }
        public string text => m_text;
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        public static Object Load(string path) => registered.TryGetValue(path, out Object o) ? o : null;
    }

    /// <summary>Public fields only, lists replaced; comments are rejected as Unity's parser does.</summary>
    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft's default resolver also fills public properties and skips private
        /// [SerializeField] fields, while Unity's JsonUtility fills such fields and ignores
        /// properties.
        /// </summary>
        static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ContractResolver = new Newtonsoft.Json.Serialization.DefaultContractResolver { IgnoreSerializableAttribute = true },
        });

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonTextReader check = new JsonTextReader(new StringReader(json)))
                while (check.Read())
                    if (check.TokenType == JsonToken.Comment) throw new ArgumentException("JSON parse error: Invalid value.");
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
                serializer.Populate(reader, objectToOverwrite);
        }
    }
}
