// Stand-in for the Unity player loop (Unity engine, not available here): object registry, lifecycle messages, frames, scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // Message methods of a component type (most-derived declaration, any access), cached per type.
        sealed class Msgs { internal MethodInfo awake, onEnable, start, update, onDisable, onDestroy; }
        static readonly Dictionary<Type, Msgs> s_Msgs = new Dictionary<Type, Msgs>();

        static readonly List<GameObject> s_Objects = new List<GameObject>();   // scene objects, creation order
        static readonly List<Component> s_Loop = new List<Component>();       // components with Start or Update
        static List<GameObject> s_Pending = new List<GameObject>();           // created while lifecycle was suspended
        static readonly List<Object> s_ToDestroy = new List<Object>();
        static readonly Dictionary<int, Action> s_Scenes = new Dictionary<int, Action>();
        static int s_Suspend, s_AssetDepth, s_PendingScene = -1;
        static bool s_InFrame, s_Loading;

        static Msgs Get(Type type)
        {
            if (s_Msgs.TryGetValue(type, out var m)) return m;
            MethodInfo F(string n)
            {
                for (var t = type; t != null && t != typeof(Component); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == n && !mi.IsGenericMethodDefinition && mi.GetParameters().Length == 0) return mi;
                return null;
            }
            return s_Msgs[type] = new Msgs
            {
                awake = F("Awake"), onEnable = F("OnEnable"), start = F("Start"),
                update = F("Update"), onDisable = F("OnDisable"), onDestroy = F("OnDestroy")
            };
        }

        // Exceptions are logged and the loop goes on.
        static object Send(Component c, MethodInfo m)
        {
            if (m == null) return null;
            try { return m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        // ---- registry and lifecycle (used by GameObject, Component, Transform, Clone) ----

        internal static void Register(GameObject g)
        {
            if (s_AssetDepth > 0) g.m_Asset = true; else s_Objects.Add(g);
        }

        internal static void Register(Component c)
        {
            if (c.m_Go.m_Asset) return;
            var m = Get(c.GetType());
            if (m.start != null || m.update != null) s_Loop.Add(c);
            if (s_Suspend > 0) MarkPending(c.m_Go);
        }

        static void MarkPending(GameObject g)
        {
            if (g.m_Pending || g.m_Asset) return;
            g.m_Pending = true;
            s_Pending.Add(g);
        }

        internal static void Suspend() => s_Suspend++;
        internal static void Resume() { if (--s_Suspend == 0) Flush(); }

        // Awake + OnEnable, per object in creation order, for objects made while suspended that are active now.
        static void Flush()
        {
            while (s_Pending.Count > 0)
            {
                var list = s_Pending;
                s_Pending = new List<GameObject>();
                foreach (var g in list)
                {
                    g.m_Pending = false;
                    if (!g.m_Dead && g.activeInHierarchy) foreach (var c in g.m_Comps.ToArray()) Wake(c);
                }
            }
        }

        internal static void Wake(Component c)
        {
            var g = c.m_Go;
            if (c.m_Dead || c.m_Live || g == null || g.m_Asset || !g.activeInHierarchy) return;
            if (!c.m_Awoken)
            {
                if (s_Suspend > 0) { MarkPending(g); return; }
                c.m_Awoken = true;
                Send(c, Get(c.GetType()).awake);
                if (c.m_Dead || c.m_Live || !g.activeInHierarchy) return;
            }
            if (c is Behaviour b && !b.enabled) return;
            c.m_Live = true;
            Send(c, Get(c.GetType()).onEnable);
        }

        internal static void Sleep(Component c)
        {
            if (!c.m_Live) return;
            c.m_Live = false;
            Send(c, Get(c.GetType()).onDisable);
        }

        internal static void HierarchyChanged(GameObject g, bool was)
        {
            if (g.m_Asset || g.m_Dead || was == g.activeInHierarchy) return;
            if (was) Deactivate(g); else Activate(g);
        }

        static void Activate(GameObject g)
        {
            foreach (var c in g.m_Comps.ToArray()) Wake(c);
            foreach (var k in g.m_Transform.m_Kids.ToArray()) if (k.m_Go.m_Active && g.activeInHierarchy) Activate(k.m_Go);
        }

        // OnDisable, and every coroutine of the object's MonoBehaviours ends.
        static void Deactivate(GameObject g)
        {
            foreach (var c in g.m_Comps.ToArray())
            {
                if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
                Sleep(c);
            }
            foreach (var k in g.m_Transform.m_Kids.ToArray()) if (k.m_Go.m_Active) Deactivate(k.m_Go);
        }

        internal static void QueueDestroy(Object o)
        {
            if (o is null || o.m_Dead) return;
            if (o is GameObject g && g.m_Asset || o is Component c && c.m_Go != null && c.m_Go.m_Asset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            s_ToDestroy.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.m_Dead) return;
            switch (o)
            {
                case GameObject g:
                    if (g.activeInHierarchy) Deactivate(g);
                    End(g);
                    g.m_Transform.m_Parent?.m_Kids.Remove(g.m_Transform);
                    g.m_Transform.m_Parent = null;
                    break;
                case Transform _:
                    Debug.LogError("Destroying the Transform component is not allowed; destroy the GameObject.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
                    Sleep(c);
                    if (c.m_Awoken) Send(c, Get(c.GetType()).onDestroy);
                    c.m_Dead = true;
                    c.m_Go?.m_Comps.Remove(c);
                    break;
                default: o.m_Dead = true; break;
            }
        }

        // OnDestroy for every awoken component of the subtree, then everything there compares == null.
        static void End(GameObject g)
        {
            foreach (var c in g.m_Comps.ToArray())
            {
                if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
                if (c.m_Awoken && !c.m_Dead) Send(c, Get(c.GetType()).onDestroy);
                c.m_Dead = true;
                c.m_Live = false;
            }
            g.m_Dead = true;
            foreach (var k in g.m_Transform.m_Kids.ToArray()) End(k.m_Go);
        }

        internal static IEnumerable<GameObject> Objects()
        {
            for (int i = 0; i < s_Objects.Count; i++) if (!s_Objects[i].m_Dead) yield return s_Objects[i];
        }

        // Live objects of a type on active scene objects (assets excluded), in creation order.
        internal static List<Object> Find(Type type, bool first)
        {
            var l = new List<Object>();
            foreach (var g in s_Objects)
            {
                if (g.m_Dead || !g.activeInHierarchy) continue;
                if (type.IsInstanceOfType(g)) l.Add(g);
                foreach (var c in g.m_Comps) if (!c.m_Dead && type.IsInstanceOfType(c)) l.Add(c);
                if (first && l.Count > 0) break;
            }
            return l;
        }

        static void Compact()
        {
            s_Objects.RemoveAll(g => g.m_Dead);
            s_Loop.RemoveAll(c => c.m_Dead);
        }

        // ---- scenes ----

        // Stand-in extra: the builder creates and configures the scene's objects (no Awake until it returns).
        public static void RegisterScene(int buildIndex, Action build) => s_Scenes[buildIndex] = build;

        internal static void RequestScene(int index)
        {
            s_PendingScene = index;
            // Outside a frame, the old scene is torn down and the new one is built before this
            // call returns. A request made during a frame is built later in that same frame.
            // Unity's SceneManager.LoadScene instead finishes loading in the next frame.
            if (!s_InFrame && !s_Loading) LoadPending();
        }

        static void LoadPending()
        {
            while (s_PendingScene >= 0)
            {
                int index = s_PendingScene;
                s_PendingScene = -1;
                if (!s_Scenes.TryGetValue(index, out var build))
                {
                    Debug.LogError($"Scene with build index {index} couldn't be loaded: it is not registered.");
                    continue;
                }
                s_Loading = true;
                try
                {
                    foreach (var g in s_Objects.ToArray())
                        if (!g.m_Dead && g.m_Transform.m_Parent == null && !g.m_Keep) DestroyNow(g);
                    Suspend();
                    try { build(); }
                    catch (Exception e) { Debug.LogException(e); }
                    finally { Resume(); }
                }
                finally { s_Loading = false; }
                Compact();
            }
        }

        // ---- frames ----

        public static void Frame()
        {
            if (s_InFrame) throw new InvalidOperationException("EngineLoop.Frame called inside a frame");
            s_InFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                for (int i = 0; i < s_Loop.Count; i++)
                {
                    var c = s_Loop[i];
                    if (c.m_Dead || c.m_Started || !c.m_Live) continue;
                    c.m_Started = true;
                    if (Send(c, Get(c.GetType()).start) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
                }
                for (int i = 0, n = s_Loop.Count; i < n; i++)
                {
                    var c = s_Loop[i];
                    if (c.m_Dead || !c.m_Started || !c.m_Live) continue;
                    if (c.m_Update == null)
                    {
                        var u = Get(c.GetType()).update;
                        if (u == null) continue;
                        c.m_Update = u.ReturnType == typeof(void) ? (Action)Delegate.CreateDelegate(typeof(Action), c, u) : () => u.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
                    }
                    try { c.m_Update(); }
                    catch (Exception ex) { Debug.LogException(ex); }
                }
                Scheduler.Tick(false);
                LoadPending();
                Scheduler.Tick(true);
                while (s_ToDestroy.Count > 0)
                {
                    var l = s_ToDestroy.ToArray();
                    s_ToDestroy.Clear();
                    foreach (var o in l) DestroyNow(o);
                }
                LoadPending();   // requested after phase 5: still at the end of this frame
            }
            finally { s_InFrame = false; }
            Compact();
        }

        // Stand-in extra: frames for that much unscaled time (also while Time.timeScale is 0).
        public static void Run(float seconds)
        {
            double end = Time.s_Unscaled + seconds;
            while (Time.s_Unscaled < end - 0.5 / Time.FrameRate) Frame();
        }

        // Stand-in extra: while open, new GameObjects are assets (prefabs): no scene, no lifecycle.
        public static IDisposable BuildingAssets()
        {
            s_AssetDepth++;
            return new Closer();
        }
        sealed class Closer : IDisposable
        {
            bool done;
            public void Dispose() { if (!done) { done = true; s_AssetDepth--; } }
        }

        /// <summary>
        /// Only PlayerPrefs are saved: no OnApplicationQuit, OnDisable or OnDestroy is sent and
        /// every object stays alive, unlike Unity, which sends these messages when the player
        /// quits.
        /// </summary>
        public static void Quit() => PlayerPrefs.Save();

        // Stand-in extra: a fresh engine (every scene object destroyed with OnDisable/OnDestroy, registrations dropped).
        public static void Reset()
        {
            s_InFrame = false;
            s_Suspend = 0;
            s_Pending.Clear();
            foreach (var g in s_Objects.ToArray())
                if (!g.m_Dead && g.m_Transform.m_Parent == null) DestroyNow(g);
            s_Objects.Clear(); s_Loop.Clear(); s_ToDestroy.Clear(); s_Scenes.Clear();
            s_AssetDepth = 0; s_PendingScene = -1; s_Loading = false;
            Scheduler.Clear();
            Resources.Clear();
            Input.Reset();
            Facebook.Account.Reset();
            Time.Reset();
            Application.targetFrameRate = -1;
            Application.ClearLogHandlers();
            Screen.SetResolution(720, 1280, true);
        }
    }
}
