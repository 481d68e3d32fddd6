// Stand-in for UnityEngine.Events and UnityEngine.SceneManagement: listeners added in code, and
// scene loads by name or build index that take effect at the end of the frame. Not the real engine.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Unlike Unity's UnityEvent, which keeps its listeners internal and also runs persistent
        /// ones set in the Inspector, this stub holds only calls added by AddListener and has no
        /// RemoveListener.
        /// </summary>
        public List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static int active = -1;

        public static Scene GetActiveScene() =>
            new Scene { name = active < 0 ? "" : Host.scenes[active].name, buildIndex = active };

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Host.scenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build settings");
                return;
            }
            Engine.pendingScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = Host.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            else Engine.pendingScene = index;
        }
    }
}
