// Stand-in only (no Unity counterpart): the host API the player and tests drive, as /tmp/brief/HOST.md fixes it.
// Also the stand-ins for UnityEngine.Time and UnityEngine.Application (Unity engine, not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        // Where Debug.Log and AudioController lines go.
        public static Action<string> Log = Console.WriteLine;

        public static void RegisterScene(string name, Action build)
        {
            Engine.scenes[name] = build;
        }

        public static bool HasScene(string name)
        {
            return Engine.scenes.ContainsKey(name);
        }

        // Loads now: every live object gets OnDestroy and is dropped, the builder runs, then Awake/OnEnable for all it built.
        public static void LoadScene(string name)
        {
            Engine.LoadScene(name);
        }

        // One frame: Start, Update, coroutines, Invoke timers, LateUpdate, destroys, a pending LoadLevel, then Input's edges.
        public static void Step(float deltaTime)
        {
            Engine.Step(deltaTime);
        }

        public static void Run(float seconds)
        {
            for (double elapsed = 0; elapsed + 1e-6 < seconds; elapsed += 1.0 / 30.0)
            {
                Step(1f / 30f);
            }
        }

        // Drops every object, coroutine, timer, input and time state (no messages); keeps the registered scenes.
        public static void Reset()
        {
            Engine.Clear(false);
            Engine.frame = 0;
            Engine.time = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Application.loadedLevelName = "";
            Input.Reset();
        }

        public static IEnumerable<GameObject> AllObjects
        {
            get { return Engine.objects.ToArray(); }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float time { get; internal set; }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";

        // At the end of the current frame.
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        public static bool CanStreamedLevelBeLoaded(string levelName)
        {
            return Host.HasScene(levelName);
        }
    }
}
