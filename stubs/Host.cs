// The host surface of this stand-in, in place of the Unity editor and player: the example registers
// its scenes and prefabs here, sets input, the save folder and the random seed, and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();

        /// <summary>Clears every object, scene, prefab and input; opens Player.log in the save folder.</summary>
        public static void Reset(string saveFolder, int seed)
        {
            Engine.Reset();
            scenes.Clear();
            Resources.registered.Clear();
            Input.Reset();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            SceneManagement.SceneManager.active = -1;
            Random.source = new System.Random(seed);
            Application.persistentDataPath = saveFolder;
            Debug.Open(saveFolder);
        }

        /// <summary>Scenes are numbered in the order they are added, as in the build settings.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Builds a prefab: a template that gets no callbacks and no physics.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            Engine.buildingTemplate++;
            try { return build(); }
            finally { Engine.buildingTemplate--; }
        }

        public static void AddResource(string name, Object asset) => Resources.registered[name] = asset;

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadScene(int index) => Engine.SwitchScene(index);

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Frame();
            Debug.Flush();
        }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key);
            else Input.held.Remove(key);
        }

        /// <summary>A KeyCode name ("LeftArrow", "Space") or a one-character key ("w", "1").</summary>
        public static KeyCode ParseKey(string name) => name.Length == 1 ? Input.Parse(name) : Enum.Parse<KeyCode>(name, true);

        /// <summary>"Mouse X", "Mouse Y" or "Mouse ScrollWheel"; held until changed.</summary>
        public static void SetAxis(string name, float value) => Input.axes[name] = value;

        public static int Errors => Debug.errors;

        public static string SceneName => SceneManagement.SceneManager.GetActiveScene().name;

        /// <summary>The live objects, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => Engine.objects.Where(go => !go.destroyed).ToList();
    }
}
