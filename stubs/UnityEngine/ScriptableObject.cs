// Stand-in for the Unity engine (UnityEngine.ScriptableObject): a data asset; CreateInstance runs its
// Awake and OnEnable as Unity does.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created.");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            SendMessage(so, "Awake");
            SendMessage(so, "OnEnable");
            return so;
        }

        internal static void SendMessage(ScriptableObject so, string message)
        {
            System.Reflection.MethodInfo m = null;
            for (Type t = so.GetType(); t != null && t != typeof(ScriptableObject) && m == null; t = t.BaseType)
            {
                m = t.GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                    | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            if (m != null)
            {
                ScriptMessages.Invoke(so, m, null);
            }
        }
    }
}
