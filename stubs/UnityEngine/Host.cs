// Stands in for the engine's player loop (Host, a class of the stand-in's own), Time and Input.
// Host.Frame runs one frame in the engine's order: Start, fixed steps (FixedUpdate and the physics step), Update,
// coroutines, LateUpdate, OnGUI, end-of-frame coroutines, deferred destroys.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<(Object obj, float at)> s_PendingDestroys = new List<(Object, float)>();
        /// <summary>Exceptions logged by the scripts since the last Reset.</summary>
        public static int Errors;
        public static bool QuitRequested { get; internal set; }

        static IEnumerable<MonoBehaviour> Live(bool started = true) => s_Behaviours.ToArray()
            .Where(b => !b.m_Destroyed && b.m_Awoken && b.enabled && b.gameObject.activeInHierarchy && (!started || b.m_Started));

        public static void Frame(float dt)
        {
            Time.BeginFrame(dt);
            Input.BeginFrame();
            foreach (MonoBehaviour b in Live(false).Where(b => !b.m_Started).ToArray())
            {
                if (b.m_Started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.m_Started = true;
                b.Call("Start");
            }
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                foreach (MonoBehaviour b in Live()) if (b.enabled) b.Call("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Coroutines.Resume(Coroutine.Wait.Fixed);
                Time.s_InFixed = false;
            }
            Send("Update");
            foreach (GameObject go in GameObject.s_All.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.m_Components.ToArray())
                        if (!c.m_Destroyed && c.IsEnabled && c.m_Awoken) c.EngineUpdate();
            Coroutines.Resume(Coroutine.Wait.Frame);
            Coroutines.Resume(Coroutine.Wait.Seconds);
            Send("LateUpdate");
            Send("OnGUI");
            Coroutines.Resume(Coroutine.Wait.EndOfFrame);
            foreach (var d in s_PendingDestroys.ToArray())
                if (d.at <= Time.time)
                {
                    s_PendingDestroys.Remove(d);
                    Object.DestroyImmediate(d.obj);
                }
            Input.EndFrame();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Live())
                if (b.enabled && b.gameObject.activeInHierarchy && b.Has(message)) b.Call(message);
        }

        /// <summary>Runs frames of 1/60 s for the given number of seconds.</summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (int i = 0, n = (int)Math.Round(seconds / dt); i < n; i++) Frame(dt);
        }

        /// <summary>Sends OnApplicationPause to every active behaviour, as the device does on leaving or returning.</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in Live(false)) b.Call("OnApplicationPause", paused, true);
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in Live(false)) b.Call("OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Drops the whole scene, its coroutines and pending destroys, and starts time again (between tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.s_All) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            GameObject.s_All.Clear();
            s_Behaviours.Clear();
            s_PendingDestroys.Clear();
            Coroutines.s_Running.Clear();
            Time.Reset();
            Input.EndFrame();
            Input.s_Held.Clear();
            Errors = 0;
            QuitRequested = false;
        }
    }

    public static class Time
    {
        internal static bool s_InFixed;
        static float s_Delta, s_TimeScale = 1;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float deltaTime => s_InFixed ? fixedDeltaTime : s_Delta;
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// In this stub this equals time, counted from the last Host.Reset, because no level is
        /// ever loaded. In Unity it restarts when a level loads.
        /// </summary>
        public static float timeSinceLevelLoad => time;
        /// <summary>
        /// Here this advances only by the dt given to each Frame, unlike Unity, where it is real
        /// clock time since startup and keeps going while frames stall.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }
        public static float timeScale { get => s_TimeScale; set => s_TimeScale = Math.Max(0, value); }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            s_Delta = dt * s_TimeScale;
            time += s_Delta;
        }
        internal static void Reset()
        {
            time = unscaledTime = fixedTime = s_Delta = unscaledDeltaTime = 0;
            frameCount = 0; s_TimeScale = 1; fixedDeltaTime = 0.02f; s_InFixed = false;
        }
    }

    /// <summary>
    /// This stub has only these keys, with the same numbers as in Unity's KeyCode. Unity's enum
    /// holds many more.
    /// </summary>
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, Mouse0 = 323, Mouse1 = 324 }

    public static class Input
    {
        // The host presses and releases; GetXDown is true in the first frame that sees the press.
        internal static HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool down)> s_Queue = new List<(KeyCode, bool)>();
        /// <summary>
        /// This is settable here so the host can place the pointer. In Unity it is read-only and
        /// comes from the device.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        public static void Press(KeyCode key) => s_Queue.Add((key, true));
        public static void Release(KeyCode key) => s_Queue.Add((key, false));
        public static void PressMouse(int button) => Press(KeyCode.Mouse0 + button);
        public static void ReleaseMouse(int button) => Release(KeyCode.Mouse0 + button);

        internal static void BeginFrame()
        {
            foreach (var (key, down) in s_Queue)
            {
                if (down && s_Held.Add(key)) s_Down.Add(key);
                if (!down && s_Held.Remove(key)) s_Up.Add(key);
            }
            s_Queue.Clear();
        }
        internal static void EndFrame() { s_Down.Clear(); s_Up.Clear(); }

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }
}
