// Stand-in for the Unity engine (UnityEngine.Resources): loads the game's data from a folder (the
// nearest src/Resources by default): text files as TextAsset, path.json as a ScriptableObject,
// path.prefab.json as a prefab's plain view (PrefabView); everything else is missing art and comes
// back as a blank placeholder of the asked type.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>
        /// Only these four extensions load as text here. Unity also reads .xml, .html, .htm, .yaml
        /// and .fnt files as TextAssets.
        /// </summary>
        private static readonly string[] s_TextExtensions = { ".csv", ".txt", ".json", ".bytes" };
        private static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        private static string s_Root;
        private static bool s_RootSearched;

        /// <summary>
        /// The folder Resources.Load reads from. Settable; defaults to the nearest "src/Resources" (or
        /// "Resources") folder found walking up from AppContext.BaseDirectory, then from the current
        /// directory. Null when none is found (then every load is a placeholder).
        /// </summary>
        public static string root
        {
            get
            {
                if (s_Root == null && !s_RootSearched)
                {
                    s_RootSearched = true;
                    s_Root = FindDefaultRoot(AppContext.BaseDirectory) ?? FindDefaultRoot(Directory.GetCurrentDirectory());
                }
                return s_Root;
            }
            set
            {
                s_Root = value;
                s_RootSearched = true;
                ClearCache();
            }
        }

        private static string FindDefaultRoot(string start)
        {
            try
            {
                DirectoryInfo dir = new DirectoryInfo(start);
                while (dir != null)
                {
                    string candidate = Path.Combine(dir.FullName, "src", "Resources");
                    if (Directory.Exists(candidate))
                    {
                        return candidate;
                    }
                    dir = dir.Parent;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        internal static void ClearCache()
        {
            s_Cache.Clear();
        }

        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null)
            {
                return null;
            }
            Type type = systemTypeInstance ?? typeof(Object);
            path = path.Replace('\\', '/').Trim('/');
            if (s_Cache.TryGetValue((path, type), out Object cached) && cached)
            {
                return cached;
            }
            Object result = LoadUncached(path, type);
            if (result != null)
            {
                s_Cache[(path, type)] = result;
            }
            return result;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string lastPart = path.Contains("/") ? path.Substring(path.LastIndexOf('/') + 1) : path;

            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(path, s_TextExtensions);
                if (file != null)
                {
                    TextAsset asset = new TextAsset(File.ReadAllBytes(file));
                    asset.name = lastPart;
                    return asset;
                }
            }
            if (type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type))
            {
                string view = FindFile(path, new[] { ".prefab.json" });
                if (view != null)
                {
                    GameObject go = PrefabView.Build(lastPart, File.ReadAllText(view));
                    return typeof(Component).IsAssignableFrom(type) ? go.GetComponent(type) : go;
                }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                string file = FindFile(path, new[] { ".json" });
                if (file != null)
                {
                    ScriptableObject so = ScriptableObject.CreateInstance(type);
                    try
                    {
                        // Unity loads a ScriptableObject from its serialized asset. Here a new
                        // instance's fields are overwritten from the .json file, and a parse error
                        // is only logged, so the object is still named, returned and cached.
                        JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                    so.name = lastPart;
                    return so;
                }
            }
            return MakePlaceholder(lastPart, type);
        }

        private static string FindFile(string path, string[] extensions)
        {
            string rootFolder = root;
            if (string.IsNullOrEmpty(rootFolder))
            {
                return null;
            }
            string basePath = Path.Combine(rootFolder, path);
            foreach (string ext in extensions)
            {
                string file = basePath + ext;
                if (File.Exists(file))
                {
                    return file;
                }
            }
            return null;
        }

        /// <summary>Missing art: a blank object of the asked type, named after the path's last part.</summary>
        internal static Object MakePlaceholder(string name, Type type)
        {
            if (type == typeof(Object) || type == typeof(GameObject))
            {
                GameObject go = new GameObject(name, true);
                go.isPrefabPlaceholder = true;
                return go;
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                // A prefab loaded as one of its components: a placeholder prefab carrying it.
                GameObject go = new GameObject(name, true);
                go.isPrefabPlaceholder = true;
                return GameObject.CanMakeUp(type) || typeof(Transform).IsAssignableFrom(type) ? go.GetComponent(type) : null;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract)
                {
                    return null;
                }
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                so.name = name;
                return so;
            }
            if (type.IsAbstract || type.IsInterface)
            {
                return null;
            }
            try
            {
                Object o = (Object)Activator.CreateInstance(type, true);
                o.name = name;
                return o;
            }
            catch (Exception e)
            {
                Debug.LogWarning("Resources.Load: cannot make a placeholder " + type.Name + " for '" + name + "': " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Nothing is unloaded and the load cache is kept, unlike Unity, which frees assets that
        /// nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
