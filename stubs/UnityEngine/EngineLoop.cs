// Stand-in for the Unity engine: the player loop (not Unity API). One Step() is one frame of 1/60 s:
// Start for new scripts, FixedUpdate, Update, coroutines and Invoke, LateUpdate, end-of-frame
// coroutines, then deferred Destroy. The host (player, tests) drives it with Step/RunFrames/
// RunSeconds; other stand-ins hook BeforeUpdate/AfterLateUpdate/Resetting or use a hidden
// MonoBehaviour on a DontDestroyOnLoad GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>The length of one frame in unscaled seconds.</summary>
        public const float FrameSeconds = 1f / 60f;

        private static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        private static readonly List<TimedDestroy> s_TimedDestroys = new List<TimedDestroy>();
        private static readonly List<Object> s_PendingDestroys = new List<Object>();
        private static bool s_InStep;

        /// <summary>Raised at the start of each frame, before Start/Update.</summary>
        public static event Action BeforeUpdate;

        /// <summary>Raised after LateUpdate, before the end-of-frame coroutines and deferred destroys.</summary>
        public static event Action AfterLateUpdate;

        /// <summary>Raised by Reset() after every object is gone, for other stand-ins to clear their state.</summary>
        public static event Action Resetting;

        private sealed class InvokeEntry
        {
            public MonoBehaviour target;
            public string method;
            public double time;
            public float repeatRate;
            public bool cancelled;
        }

        private struct TimedDestroy
        {
            public Object obj;
            public double time;
        }

        // ---- Running frames ------------------------------------------------------------------

        private static readonly EngineSynchronizationContext s_MainContext = new EngineSynchronizationContext();

        static EngineLoop()
        {
            // The thread that first touches the engine is its main thread.
            System.Threading.SynchronizationContext.SetSynchronizationContext(s_MainContext);
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            if (s_InStep)
            {
                throw new InvalidOperationException("EngineLoop.Step called from inside a frame.");
            }
            s_InStep = true;
            if (System.Threading.SynchronizationContext.Current != s_MainContext)
            {
                System.Threading.SynchronizationContext.SetSynchronizationContext(s_MainContext);
            }
            if (System.Threading.Timer.ActiveCount > 0)
            {
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(FrameSeconds));
            }
            try
            {
                // Each frame passes the same FrameSeconds to the clock, whatever real time went
                // by. Unity's Time.deltaTime instead follows the measured length of each frame.
                Time.AdvanceFrame(FrameSeconds);
                UnityEngine.SceneManagement.SceneManager.FinishPendingLoad();
                Raise(BeforeUpdate);

                MonoBehaviour[] scripts = s_Behaviours.ToArray();
                foreach (MonoBehaviour mb in scripts)
                {
                    if (ShouldRun(mb) && !mb.m_Started)
                    {
                        mb.m_Started = true;
                        ScriptMessages.Call(mb, Message.Start);
                    }
                }
                foreach (MonoBehaviour mb in scripts)
                {
                    if (ShouldRun(mb) && mb.m_Started)
                    {
                        // FixedUpdate runs exactly once per Step, after Start and before Update.
                        // Unity runs it zero or more times a frame on its own fixed timestep
                        // (Time.fixedDeltaTime, 0.02 s by default). Code that counts FixedUpdate
                        // calls therefore sees 60 per simulated second here, against 50 at Unity's
                        // default.
                        ScriptMessages.Call(mb, Message.FixedUpdate);
                    }
                }
                foreach (MonoBehaviour mb in scripts)
                {
                    if (ShouldRun(mb))
                    {
                        if (!mb.m_Started)
                        {
                            mb.m_Started = true;
                            ScriptMessages.Call(mb, Message.Start);
                            if (!ShouldRun(mb))
                            {
                                continue;
                            }
                        }
                        ScriptMessages.Call(mb, Message.Update);
                    }
                }

                s_MainContext.RunPosted();
                RunCoroutines(false);
                RunInvokes();

                foreach (MonoBehaviour mb in scripts)
                {
                    if (ShouldRun(mb) && mb.m_Started)
                    {
                        ScriptMessages.Call(mb, Message.LateUpdate);
                    }
                }
                Raise(AfterLateUpdate);

                RunCoroutines(true);
                // Deferred destroys run only after the end-of-frame coroutines, so a
                // WaitForEndOfFrame coroutine still finds an object destroyed earlier in the same
                // frame alive. Unity carries out such destroys after the Update loop and before
                // rendering, which comes ahead of WaitForEndOfFrame.
                RunDestroys();
                Cleanup();
            }
            finally
            {
                s_InStep = false;
            }
        }

        /// <summary>Runs n frames.</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Step();
            }
        }

        /// <summary>Runs the frames that make up this many unscaled seconds (rounded up).</summary>
        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameSeconds - 1e-4);
            RunFrames(Math.Max(0, frames));
        }

        /// <summary>
        /// Destroys every object (OnDisable/OnDestroy run), clears coroutines, invokes, time, the
        /// PlayerPrefs cache, the Resources cache, the quit flag and the pretend screen's settings;
        /// then raises Resetting. For tests. Hooks (BeforeUpdate...) stay subscribed.
        /// </summary>
        public static void Reset()
        {
            if (s_InStep)
            {
                throw new InvalidOperationException("EngineLoop.Reset called from inside a frame.");
            }
            for (int pass = 0; pass < 5; pass++)
            {
                List<GameObject> roots = new List<GameObject>();
                foreach (GameObject go in s_GameObjects)
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                    {
                        roots.Add(go);
                    }
                }
                if (roots.Count == 0)
                {
                    break;
                }
                foreach (GameObject go in roots)
                {
                    DestroyNow(go);
                }
            }
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                MarkDestroyed(go);
            }
            foreach (Coroutine c in s_Coroutines)
            {
                c.m_Done = true;
            }
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_TimedDestroys.Clear();
            s_PendingDestroys.Clear();
            Time.ResetClock();
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
            Application.quitRequested = false;
            Application.isFocused = true;
            Application.targetFrameRate = -1;
            Screen.ResetState();
            UnityEngine.SceneManagement.SceneManager.ResetState();
            Raise(Resetting);
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Delegate d in handlers.GetInvocationList())
            {
                try
                {
                    ((Action)d)();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static bool ShouldRun(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_Enabled && mb.m_OnEnableCalled;

        private static void Cleanup()
        {
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            s_GameObjects.RemoveAll(go => go.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        // ---- Registry ------------------------------------------------------------------------

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
            }
        }

        internal static Component CreateComponentInstance(Type type)
        {
            return (Component)Activator.CreateInstance(type, true);
        }

        /// <summary>The live GameObjects in the scene (prefab assets left out), in creation order.</summary>
        internal static IEnumerable<GameObject> LiveGameObjects()
        {
            for (int i = 0; i < s_GameObjects.Count; i++)
            {
                GameObject go = s_GameObjects[i];
                if (!go.m_Destroyed && go.IsInScene)
                {
                    yield return go;
                }
            }
        }

        internal static IEnumerable<Object> FindSceneObjects(Type type, bool includeInactive)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in LiveGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            return result;
        }

        internal static int GetRootIndex(GameObject go)
        {
            int index = 0;
            foreach (GameObject other in LiveGameObjects())
            {
                if (other.m_Transform.m_Parent != null)
                {
                    continue;
                }
                if (ReferenceEquals(other, go))
                {
                    return index;
                }
                index++;
            }
            return 0;
        }

        internal static void SetRootIndex(GameObject go, int index)
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject other in LiveGameObjects())
            {
                if (other.m_Transform.m_Parent == null && !ReferenceEquals(other, go))
                {
                    roots.Add(other);
                }
            }
            s_GameObjects.Remove(go);
            if (index < 0)
            {
                index = 0;
            }
            if (index >= roots.Count)
            {
                s_GameObjects.Add(go);
            }
            else
            {
                s_GameObjects.Insert(s_GameObjects.IndexOf(roots[index]), go);
            }
        }

        /// <summary>
        /// The body is empty, so a parent change runs no script message from here. In Unity, a
        /// parent change sends OnTransformParentChanged to the scripts of the moved object and of
        /// its children.
        /// </summary>
        internal static void OnParentChanged(Transform t)
        {
        }

        // ---- Lifecycle -----------------------------------------------------------------------

        /// <summary>Awake (once) then OnEnable (when enabled and active), as AddComponent and activation do.</summary>
        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_Destroying)
            {
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                ScriptMessages.Call(mb, Message.Awake);
            }
            if (mb.m_Destroyed || mb.m_Destroying)
            {
                return;
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                ScriptMessages.Call(mb, Message.OnEnable);
            }
        }

        /// <summary>The object has become active in the hierarchy: Awake/OnEnable down the tree.</summary>
        internal static void ActivateTree(GameObject go)
        {
            if (go.m_Destroyed || go.m_Destroying || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    AwakeAndEnable(mb);
                    if (!go.activeInHierarchy)
                    {
                        return;
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (ReferenceEquals(child.m_Parent, go.m_Transform))
                {
                    ActivateTree(child.m_GameObject);
                }
            }
        }

        /// <summary>The object has become inactive in the hierarchy: OnDisable down the tree, coroutines stop.</summary>
        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed)
                {
                    StopCoroutines(mb, null);
                    if (mb.m_OnEnableCalled)
                    {
                        mb.m_OnEnableCalled = false;
                        ScriptMessages.Call(mb, Message.OnDisable);
                    }
                }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (ReferenceEquals(child.m_Parent, go.m_Transform) && !child.m_GameObject.activeInHierarchy)
                {
                    DeactivateTree(child.m_GameObject);
                }
            }
        }

        internal static void OnEnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_Enabled)
            {
                if (mb.m_GameObject != null && mb.m_GameObject.activeInHierarchy)
                {
                    AwakeAndEnable(mb);
                }
            }
            else if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                ScriptMessages.Call(mb, Message.OnDisable);
            }
        }

        // ---- Destroy -------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                s_TimedDestroys.Add(new TimedDestroy { obj = obj, time = Time.timeAsDouble + delay });
                return;
            }
            if (!obj.m_DestroyPending)
            {
                obj.m_DestroyPending = true;
                s_PendingDestroys.Add(obj);
            }
        }

        private static void RunDestroys()
        {
            if (s_TimedDestroys.Count > 0)
            {
                double now = Time.timeAsDouble + 1e-9;
                for (int i = 0; i < s_TimedDestroys.Count; i++)
                {
                    if (s_TimedDestroys[i].time <= now)
                    {
                        Object o = s_TimedDestroys[i].obj;
                        s_TimedDestroys.RemoveAt(i);
                        i--;
                        if (o && !o.m_DestroyPending)
                        {
                            o.m_DestroyPending = true;
                            s_PendingDestroys.Add(o);
                        }
                    }
                }
            }
            // Destroying can call OnDestroy, which may destroy more: loop until none is left.
            int guard = 0;
            while (s_PendingDestroys.Count > 0 && guard++ < 100)
            {
                Object[] batch = s_PendingDestroys.ToArray();
                s_PendingDestroys.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroyed || obj.m_Destroying)
            {
                return;
            }
            switch (obj)
            {
                case GameObject go:
                    DestroyGameObject(go);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead: " + t.name);
                    obj.m_DestroyPending = false;
                    break;
                case Component c:
                    DestroyComponent(c);
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(go, tree);
            foreach (GameObject g in tree)
            {
                g.m_Destroying = true;
            }
            // OnDisable down the tree (Unity disables before it destroys), coroutines stop.
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_Destroyed)
                    {
                        StopCoroutines(mb, null);
                        CancelInvokes(mb, null);
                        if (mb.m_OnEnableCalled)
                        {
                            mb.m_OnEnableCalled = false;
                            ScriptMessages.Call(mb, Message.OnDisable);
                        }
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_Awoken)
                    {
                        mb.m_Destroying = true;
                        ScriptMessages.Call(mb, Message.OnDestroy);
                    }
                }
            }
            go.m_Transform.DetachForDestroy();
            foreach (GameObject g in tree)
            {
                MarkDestroyed(g);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                CollectTree(child.m_GameObject, tree);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                c.m_Destroying = false;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, null);
                    CancelInvokes(mb, null);
                }
            }
            go.m_Destroyed = true;
            go.m_Destroying = false;
        }

        private static void DestroyComponent(Component c)
        {
            c.m_Destroying = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, null);
                CancelInvokes(mb, null);
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    ScriptMessages.Call(mb, Message.OnDisable);
                }
                if (mb.m_Awoken)
                {
                    ScriptMessages.Call(mb, Message.OnDestroy);
                }
            }
            c.m_GameObject?.m_Components.Remove(c);
            c.m_Destroyed = true;
            c.m_Destroying = false;
        }

        // ---- Coroutines ----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.m_Destroyed || owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine
            {
                m_Owner = owner,
                m_Root = routine,
                m_MethodName = methodName,
            };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            for (int i = 0; i < s_Coroutines.Count; i++)
            {
                Coroutine c = s_Coroutines[i];
                if (!c.m_Done && ReferenceEquals(c.m_Owner, owner) && (match == null || match(c)))
                {
                    c.m_Done = true;
                }
            }
        }

        /// <summary>Runs the coroutine until its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        c.m_Done = true;
                        ResumeWaiters(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                c.m_YieldFrame = Time.frameCount;
                c.m_WaitObject = null;
                switch (y)
                {
                    case null:
                        c.m_Wait = CoroutineWait.NextFrame;
                        return;
                    case WaitForSeconds ws:
                        c.m_Wait = CoroutineWait.ScaledSeconds;
                        c.m_WaitUntil = Time.timeAsDouble + ws.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.m_Wait = CoroutineWait.EndOfFrame;
                        return;
                    case CustomYieldInstruction custom:
                        bool keepWaiting;
                        try
                        {
                            keepWaiting = custom.keepWaiting;
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e, c.m_Owner);
                            c.m_Done = true;
                            return;
                        }
                        if (!keepWaiting)
                        {
                            continue;
                        }
                        c.m_Wait = CoroutineWait.Custom;
                        c.m_WaitObject = custom;
                        return;
                    case IEnumerator nested:
                        c.m_Stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.m_Done)
                        {
                            continue;
                        }
                        c.m_Wait = CoroutineWait.OtherCoroutine;
                        c.m_WaitObject = other;
                        return;
                    default:
                        // AsyncOperation (done at once here), WaitForFixedUpdate and any other value: next frame.
                        c.m_Wait = CoroutineWait.NextFrame;
                        return;
                }
            }
        }

        /// <summary>A coroutine ran to its end: the ones yielding it go on at once, as in Unity.</summary>
        private static void ResumeWaiters(Coroutine finished)
        {
            for (int i = 0; i < s_Coroutines.Count; i++)
            {
                Coroutine waiter = s_Coroutines[i];
                if (!waiter.m_Done && waiter.m_Wait == CoroutineWait.OtherCoroutine && ReferenceEquals(waiter.m_WaitObject, finished)
                    && !waiter.m_Owner.m_Destroyed && waiter.m_Owner.m_GameObject.activeInHierarchy)
                {
                    waiter.m_Wait = CoroutineWait.NextFrame;
                    waiter.m_WaitObject = null;
                    Advance(waiter);
                }
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            if (s_Coroutines.Count == 0)
            {
                return;
            }
            Coroutine[] snapshot = s_Coroutines.ToArray();
            int frame = Time.frameCount;
            double now = Time.timeAsDouble + 1e-9;
            foreach (Coroutine c in snapshot)
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                    continue;
                }
                bool ready;
                if (endOfFrame)
                {
                    ready = c.m_Wait == CoroutineWait.EndOfFrame;
                }
                else
                {
                    switch (c.m_Wait)
                    {
                        case CoroutineWait.NextFrame:
                            ready = c.m_YieldFrame < frame;
                            break;
                        case CoroutineWait.ScaledSeconds:
                            ready = c.m_YieldFrame < frame && c.m_WaitUntil <= now;
                            break;
                        case CoroutineWait.Custom:
                            ready = false;
                            if (c.m_YieldFrame < frame)
                            {
                                try
                                {
                                    ready = !((CustomYieldInstruction)c.m_WaitObject).keepWaiting;
                                }
                                catch (Exception e)
                                {
                                    Debug.LogException(e, c.m_Owner);
                                    c.m_Done = true;
                                }
                            }
                            break;
                        case CoroutineWait.OtherCoroutine:
                            ready = ((Coroutine)c.m_WaitObject).m_Done;
                            break;
                        default:
                            ready = false;
                            break;
                    }
                }
                if (ready && !c.m_Done)
                {
                    Advance(c);
                }
            }
        }

        // ---- Invoke --------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour target, string methodName, float delay, float repeatRate)
        {
            if (target.m_Destroyed)
            {
                return;
            }
            if (methodName == null || !ScriptMessages.HasMethod(target, methodName))
            {
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry
            {
                target = target,
                method = methodName,
                time = Time.timeAsDouble + Math.Max(0f, delay),
                repeatRate = repeatRate,
            });
        }

        internal static void CancelInvokes(MonoBehaviour target, string methodName)
        {
            foreach (InvokeEntry e in s_Invokes)
            {
                if (ReferenceEquals(e.target, target) && (methodName == null || e.method == methodName))
                {
                    e.cancelled = true;
                }
            }
        }

        private static void RunInvokes()
        {
            if (s_Invokes.Count == 0)
            {
                return;
            }
            InvokeEntry[] snapshot = s_Invokes.ToArray();
            foreach (InvokeEntry e in snapshot)
            {
                if (e.cancelled)
                {
                    continue;
                }
                if (e.target.m_Destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (e.time > Time.timeAsDouble + 1e-9)
                {
                    continue;
                }
                if (e.repeatRate > 0f)
                {
                    e.time += e.repeatRate;
                }
                else
                {
                    e.cancelled = true;
                }
                ScriptMessages.CallByName(e.target, e.method, null);
            }
        }

        // ---- Application quit ----------------------------------------------------------------
    }
}
