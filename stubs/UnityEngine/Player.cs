// Stand-in for the Unity player loop: it keeps the scene, sends MonoBehaviour messages by name
// (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause,
// OnApplicationQuit), runs coroutines and the per-frame work of the other stand-ins, and advances
// game time by a fixed frame length.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Qarth;

namespace UnityEngine
{
    public static partial class Player
    {
        public const float FrameLength = 1f / 30f;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> s_Messages = new Dictionary<string, MethodInfo>();
        private static long s_Frame;

        /// <summary>
        /// Per-frame work of the other stand-ins (tweens, timers, animations), run after Update.
        /// </summary>
        internal static event Action OnFrame;

        /// <summary>
        /// Clears static state (singletons, caches) when a new game starts in the same process.
        /// </summary>
        internal static event Action OnReset;

        internal static double Now
        {
            get { return s_Frame * (double)FrameLength; }
        }

        private static readonly List<Action> s_NextFrame = new List<Action>();

        /// <summary>
        /// An empty scene with a main camera and one object carrying the start script, then the
        /// first frame.
        /// </summary>
        private static GameObject Boot(Type startScript, string dataPath, int seed)
        {
            System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            Application.persistentDataPath = System.IO.Path.GetFullPath(dataPath);
            System.IO.Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.Load();
            Random.Seed(seed);
            new GameObject("Main Camera").AddComponent<Camera>();
            GameObject start = new GameObject(startScript.Name);
            start.AddComponent(startScript);
            Frame();
            return start;
        }

        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                go.m_Destroyed = true;
                foreach (Component component in go.m_Components)
                {
                    component.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            s_NextFrame.Clear();
            s_Frame = 0;
            Input.EndFrame();
            OnFrame = null;
            View.Reset();
            HedgehogTeam.EasyTouch.EasyTouch.Reset();
            MonoSingleton.isApplicationQuit = false;
            AdsMgrExtend.s_Ready = true;
            if (OnReset != null)
            {
                OnReset();
            }
        }

        public static void Frame()
        {
            s_Frame++;
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>(s_Behaviours);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (IsRunning(mb) && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
            // FixedUpdate runs exactly once per frame, before Update. Unity runs it on its own
            // fixed timestep, 0.02 s by default, so it can run zero, one or more times in a frame.
            foreach (MonoBehaviour mb in behaviours)
            {
                if (IsRunning(mb) && mb.m_Started)
                {
                    Send(mb, "FixedUpdate");
                }
            }
            foreach (MonoBehaviour mb in behaviours)
            {
                if (IsRunning(mb) && mb.m_Started)
                {
                    Send(mb, "Update");
                }
            }
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                // A coroutine is dropped once its owner is not running. RefreshActive also marks
                // the owner as not running when the script itself is disabled. Unity keeps running
                // the coroutines of a disabled script and stops them only when the GameObject goes
                // inactive or the script is destroyed.
                if (!IsRunning(co.m_Owner))
                {
                    s_Coroutines.Remove(co);
                }
                else if (Now >= co.m_WaitUntil && !Step(co))
                {
                    s_Coroutines.Remove(co);
                }
            }
            List<Action> queued = new List<Action>(s_NextFrame);
            s_NextFrame.Clear();
            foreach (Action action in queued)
            {
                Guard(action);
            }
            if (OnFrame != null)
            {
                foreach (Action work in OnFrame.GetInvocationList())
                {
                    Guard(work);
                }
            }
            foreach (Object obj in s_DestroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            s_DestroyQueue.Clear();
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            Input.EndFrame();
        }

        /// <summary>
        /// Runs frames until that much game time has passed.
        /// </summary>
        public static void Wait(float seconds)
        {
            double end = Now + seconds - FrameLength / 2;
            while (Now < end)
            {
                Frame();
            }
        }

        /// <summary>
        /// Sends the app to the background (true) or back (false).
        /// </summary>
        public static void Pause(bool paused)
        {
            Broadcast("OnApplicationPause", paused);
            Frame();
        }

        public static void Quit()
        {
            MonoSingleton.isApplicationQuit = true;
            Broadcast("OnApplicationQuit");
        }

        /// <summary>
        /// Runs the action in the next frame.
        /// </summary>
        internal static void NextFrame(Action action)
        {
            s_NextFrame.Add(action);
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                {
                    Send(mb, message, args);
                }
            }
        }

        private static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_IsEnabled;
        }

        #region Scene

        internal static void Register(GameObject go)
        {
            s_Objects.Add(go);
        }

        internal static void Register(MonoBehaviour mb)
        {
            s_Behaviours.Add(mb);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed)
                {
                    yield return go;
                }
            }
        }

        /// <summary>
        /// Brings the scripts under go in line with their active state: Awake once, OnEnable when
        /// they become active and enabled, OnDisable when they stop being so.
        /// </summary>
        internal static void RefreshActive(GameObject go)
        {
            if (go == null || go.m_IsAsset)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            foreach (Component component in go.m_Components.ToArray())
            {
                MonoBehaviour mb = component as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                {
                    continue;
                }
                if (active && !mb.m_Awoken)
                {
                    mb.m_Awoken = true;
                    Send(mb, "Awake");
                }
                bool shouldRun = active && mb.enabled && !mb.m_Destroyed;
                if (shouldRun != mb.m_IsEnabled)
                {
                    mb.m_IsEnabled = shouldRun;
                    Send(mb, shouldRun ? "OnEnable" : "OnDisable");
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                RefreshActive(child.gameObject);
            }
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj != null && !s_DestroyQueue.Contains(obj))
            {
                s_DestroyQueue.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                DestroyTree(go);
                if (go.transform.m_Parent != null)
                {
                    go.transform.m_Parent.m_Children.Remove(go.transform);
                }
            }
            else
            {
                Component component = (Component)obj;
                DestroyComponent(component);
                component.gameObject.m_Components.Remove(component);
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component component in go.m_Components.ToArray())
            {
                DestroyComponent(component);
            }
            go.m_Destroyed = true;
        }

        private static void DestroyComponent(Component component)
        {
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null && !mb.m_Destroyed)
            {
                if (mb.m_IsEnabled)
                {
                    mb.m_IsEnabled = false;
                    Send(mb, "OnDisable");
                }
                if (mb.m_Awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
            component.m_Destroyed = true;
        }

        #endregion

        #region Messages and coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // The first step is taken at once even when the owner is disabled or its GameObject is
            // inactive. Unity refuses to start a coroutine on an inactive GameObject and logs an
            // error.
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            if (Step(co))
            {
                s_Coroutines.Add(co);
            }
            return co;
        }

        private static bool Step(Coroutine co)
        {
            try
            {
                if (!co.m_Routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogException(e);
                return false;
            }
            // Only WaitForSeconds is told apart here. Null, a nested coroutine or any other
            // yielded value resumes on the next frame, whereas Unity waits for a yielded Coroutine
            // to finish first.
            WaitForSeconds wait = co.m_Routine.Current as WaitForSeconds;
            co.m_WaitUntil = wait != null ? Now + wait.m_Seconds - FrameLength / 2 : Now + FrameLength / 2;
            return true;
        }

        private static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = FindMessage(mb.GetType(), message, args.Length);
            if (method != null)
            {
                // The returned value is dropped, so a Start written as an IEnumerator never runs
                // its body here, while Unity runs such a Start as a coroutine.
                Guard(() => method.Invoke(mb, args));
            }
        }

        private static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            string key = type.FullName + "." + message;
            MethodInfo found;
            if (!s_Messages.TryGetValue(key, out found))
            {
                for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (method.Name == message && method.GetParameters().Length == argCount)
                        {
                            found = method;
                        }
                    }
                }
                s_Messages[key] = found;
            }
            return found;
        }

        /// <summary>
        /// As in Unity, an exception in one script is logged and the frame goes on.
        /// </summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        private static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string trace = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
            Log.e(e.GetType().Name + ": " + e.Message + " " + trace);
        }

        #endregion
    }
}
