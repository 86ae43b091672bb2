// Stand-in for the Unity engine: the host API (EngineHost) that plays Unity's part, plus simulated Time and Screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>What a host program or a test uses to build scenes, run frames and feed input.</summary>
    public static class EngineHost
    {
        /// <summary>Every Debug.Log/print/engine line goes here.</summary>
        public static Action<string> Log = Console.WriteLine;

        /// <summary>WWW request timeout in seconds.</summary>
        public static double WwwTimeoutSeconds = 10;

        public static void RegisterScene(int index, string name, Action build) => Engine.Scenes[index] = (name, build);

        /// <summary>A detached prefab root registered under `path` for Resources.Load; objects parented under it are prefab parts.</summary>
        public static GameObject Prefab(string path, string name)
        {
            var g = new GameObject(name);
            g.isPrefabRoot = true;
            Engine.Prefabs[path] = g;
            return g;
        }

        /// <summary>Now: destroys the scene objects, runs the builder, Awake/OnEnable for the new active objects.</summary>
        public static void LoadScene(int index) => Engine.LoadScene(index);

        /// <summary>Runs whole frames (Start, FixedUpdate, physics/triggers, Update, coroutines, LateUpdate, OnGUI, destroys, LoadLevel).</summary>
        public static void Step(int frames = 1) => Engine.Step(frames);

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            GUI.Reset();
            Physics.Reset();
            Screen.Reset();
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            QuitRequested = false;
            AndroidDevice.GamepadOpen = AndroidDevice.EnvDefault();
            Application.Reset();
            PlayerPrefs.Reset();
        }

        /// <summary>Strings recorded by GUI.Label/GUILayout.Label in the last frame.</summary>
        public static List<string> Labels => GUI.labels;

        /// <summary>All live scene objects (roots and children, active or not).</summary>
        public static IEnumerable<GameObject> SceneObjects => Engine.Objects.FindAll(g => g.InScene);

        public static int LoadedLevel => Engine.LoadedLevel;
        public static string LoadedLevelName => Engine.LoadedLevelName;
        public static bool QuitRequested { get; internal set; }

        // ---- input
        /// <summary>Pixels; empty = all released. Touch 0 also drives the mouse position and button 0.</summary>
        public static void SetTouches(params Vector2[] screenPositions) => Input.SetTouches(screenPositions);
        /// <summary>Key/button held state by the scripts' spelling; Down is true in the first frame it is held.</summary>
        public static void SetKey(string name, bool held) => Input.SetKey(name, held);
        public static void SetAcceleration(Vector3 a) => Input.SetAcceleration(a);
        /// <summary>Appended by the next GUI.TextField call.</summary>
        public static void TypeText(string text) => GUI.typed += text;

        /// <summary>True when the object is active in the hierarchy and part of the scene (not a prefab).</summary>
        public static bool IsActiveInScene(GameObject g) => g != null && g.activeInHierarchy && g.InScene;
    }

    public static class Time
    {
        internal const float FrameDt = 1f / 60f;
        static double now, realtime;
        static float scale = 1f;

        internal static double timeD => now;
        public static float time => (float)now;
        public static float deltaTime { get; private set; } = FrameDt;
        public static float smoothDeltaTime => deltaTime;
        public static float realtimeSinceStartup => (float)realtime;
        public static float timeScale { get => scale; set => scale = value < 0 ? 0 : value; }

        internal static void BeginFrame()
        {
            deltaTime = FrameDt * scale;
            now += deltaTime;
            realtime += FrameDt;
        }

        internal static void Reset()
        {
            now = 0; realtime = 0;
            scale = 1f;
            deltaTime = FrameDt;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 800;
        public static int height { get; internal set; } = 480;
        internal static void Reset() { width = 800; height = 480; }
    }
}
