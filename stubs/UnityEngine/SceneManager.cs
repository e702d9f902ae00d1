// Stand-in for the Unity engine (UnityEngine.SceneManagement.SceneManager, Scene, LoadSceneMode):
// the game has one scene. LoadScene finishes at the start of the next frame: objects not marked
// DontDestroyOnLoad are destroyed, then SceneManager.sceneBuilder (set by the host) rebuilds the scene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    public struct Scene : IEquatable<Scene>
    {
        internal string m_Name;
        internal int m_BuildIndex;

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in EngineLoop.LiveGameObjects())
            {
                if (go.transform.parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        public bool Equals(Scene other) => m_Name == other.m_Name;

        public override bool Equals(object obj) => obj is Scene s && Equals(s);

        public override int GetHashCode() => m_Name == null ? 0 : m_Name.GetHashCode();
    }

    public static class SceneManager
    {
        private static string s_ActiveSceneName = "Main";
        private static string s_PendingScene;
        private static AsyncOperation s_PendingOperation;

        /// <summary>
        /// Stand-in only: called with the scene's name once a LoadScene has cleared the old objects;
        /// the host sets it to build the scene's objects again.
        /// </summary>
        public static Action<string> sceneBuilder { get; set; }

        /// <summary>Raised after a scene load completes (Unity's sceneLoaded).</summary>
        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { m_Name = s_ActiveSceneName, m_BuildIndex = 0 };

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_PendingScene = string.IsNullOrEmpty(sceneName) ? s_ActiveSceneName : sceneName;
            s_PendingOperation = null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

        /// <summary>Reported done at once, as every load here; the switch itself happens at the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            AsyncOperation op = new AsyncOperation();
            s_PendingOperation = op;
            return op;
        }

        internal static void FinishPendingLoad()
        {
            if (s_PendingScene == null)
            {
                return;
            }
            string sceneName = s_PendingScene;
            s_PendingScene = null;
            s_PendingOperation = null;
            foreach (GameObject go in new List<GameObject>(EngineLoop.LiveGameObjects()))
            {
                if (go && go.transform.parent == null && !go.m_DontDestroyOnLoad)
                {
                    EngineLoop.DestroyNow(go);
                }
            }
            s_ActiveSceneName = sceneName;
            Time.MarkLevelLoad();
            try
            {
                sceneBuilder?.Invoke(sceneName);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> handlers = sceneLoaded;
            if (handlers != null)
            {
                foreach (Delegate d in handlers.GetInvocationList())
                {
                    try
                    {
                        ((UnityEngine.Events.UnityAction<Scene, LoadSceneMode>)d)(GetActiveScene(), LoadSceneMode.Single);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        internal static void ResetState()
        {
            s_PendingScene = null;
            s_PendingOperation = null;
        }
    }
}
