// Stand-in for the Unity engine's native side (not available here): the live objects, the messages sent to
// scripts, coroutines, Invoke timers, deferred destroys, scene loading and the frame loop that Host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal class PendingDestroy
        {
            public Object target;
            public double due;
        }

        internal class InvokeCall
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
            public int frame;
        }

        const double Epsilon = 1e-5;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        internal static readonly List<PendingDestroy> pendingDestroys = new List<PendingDestroy>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingLevel;
        internal static int suspend;     // > 0 while a scene or a copy is being built: no messages yet
        internal static int frame;
        internal static double time;

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        // ---- object state: Awake / OnEnable / OnDisable as active and enabled change

        internal static void Refresh(GameObject go, bool deep)
        {
            if (suspend > 0 || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    UpdateState(mb);
                }
            }
            if (deep)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Refresh(child.go, true);
                }
            }
        }

        internal static void UpdateState(MonoBehaviour mb)
        {
            if (suspend > 0 || mb.destroyed)
            {
                return;
            }
            bool active = mb.go.activeInHierarchy;
            if (!active)
            {
                mb.StopAllCoroutines();
            }
            if (active && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool live = !mb.destroyed && mb.enabledFlag && mb.go.activeInHierarchy;
            if (live != mb.live && !mb.destroyed)
            {
                mb.live = live;
                Call(mb, live ? "OnEnable" : "OnDisable");
            }
        }

        internal static void Begin(ScriptableObject so)
        {
            Call(so, "Awake");
            so.live = true;
            Call(so, "OnEnable");
        }

        // ---- messages

        // The methods of that name with no parameter or one, most derived class first, down to MonoBehaviour / ScriptableObject.
        static MethodInfo[] Methods(Type type, string name)
        {
            (Type, string) key = (type, name);
            MethodInfo[] found;
            if (!methodCache.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                methodCache[key] = found;
            }
            return found;
        }

        // A message with no parameter (Awake, Start, Update...); returns what the method returned.
        internal static object Call(Object target, string name)
        {
            foreach (MethodInfo m in Methods(target.GetType(), name))
            {
                if (m.GetParameters().Length == 0)
                {
                    return Run(target, m, null);
                }
            }
            return null;
        }

        // Sends to one script: with an argument a one-parameter method that takes it comes first, then a method
        // with none; without one, a one-parameter method gets its type's default. Null when it has no such method.
        internal static object SendTo(Object target, string name, bool hasArg, object arg)
        {
            MethodInfo[] methods = Methods(target.GetType(), name);
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (hasArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    return Run(target, m, new object[] { arg });
                }
            }
            foreach (MethodInfo m in methods)
            {
                if (m.GetParameters().Length == 0)
                {
                    return Run(target, m, null);
                }
            }
            foreach (MethodInfo m in methods)
            {
                // When a message is sent without a value to a method that needs one, Unity logs an
                // error and does not call it, while this stub calls it with the parameter type's
                // default.
                if (!hasArg)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    return Run(target, m, new object[] { p.IsValueType ? Activator.CreateInstance(p) : null });
                }
            }
            return null;
        }

        internal static void SendMessage(GameObject go, string name, bool hasArg, object arg)
        {
            bool received = false;
            if (go.activeInHierarchy)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && !c.destroyed && Methods(c.GetType(), name).Length > 0)
                    {
                        received = true;
                        SendTo(c, name, hasArg, arg);
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        static object Run(Object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                return null;
            }
        }

        // ---- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null || owner.destroyed)
            {
                return null;
            }
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(co);
            owner.routines.Add(co);
            Advance(co);
            return co;
        }

        // Runs the coroutine to its next yield and sets what it waits for.
        static void Advance(Coroutine co)
        {
            object yielded;
            try
            {
                if (!co.routine.MoveNext())
                {
                    Finish(co);
                    return;
                }
                yielded = co.routine.Current;
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                Finish(co);
                return;
            }
            if (co.done)
            {
                return;     // stopped from inside itself
            }
            co.resumeFrame = frame + 1;
            co.resumeTime = double.NegativeInfinity;
            WaitForSeconds wait = yielded as WaitForSeconds;
            Coroutine other = yielded as Coroutine;
            IEnumerator inner = yielded as IEnumerator;
            if (wait != null)
            {
                co.resumeTime = time + wait.seconds;
            }
            else if (inner != null)
            {
                other = new Coroutine { owner = co.owner, routine = inner };
                co.nested = other;
                coroutines.Add(other);
                co.owner.routines.Add(other);
                Advance(other);
            }
            if (other != null && !other.done)
            {
                co.waitingOn = other;
                other.waiters.Add(co);
            }
        }

        static void Finish(Coroutine co)
        {
            End(co);
            foreach (Coroutine waiter in co.waiters)
            {
                waiter.waitingOn = null;
                if (!waiter.done)
                {
                    Advance(waiter);
                }
            }
        }

        // Stopped: its nested IEnumerator stops too; whoever waits on it goes on next frame.
        internal static void Stop(Coroutine co)
        {
            if (co.done)
            {
                return;
            }
            End(co);
            if (co.nested != null)
            {
                Stop(co.nested);
            }
            foreach (Coroutine waiter in co.waiters)
            {
                waiter.waitingOn = null;
                waiter.resumeFrame = frame + 1;
            }
        }

        static void End(Coroutine co)
        {
            co.done = true;
            co.owner.routines.Remove(co);
        }

        // ---- destroying

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component c = obj as Component;
            ScriptableObject so = obj as ScriptableObject;
            if (go != null)
            {
                DestroyTree(go);
                go.transform.SetParentLocal(null);
            }
            else if (c is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
            }
            else if (c != null)
            {
                Kill(c);
                c.go.components.Remove(c);
            }
            else if (so != null)
            {
                if (so.live)
                {
                    so.live = false;
                    Call(so, "OnDisable");
                }
                Call(so, "OnDestroy");
                so.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.go);
            }
            foreach (Component c in go.components.ToArray())
            {
                Kill(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // OnDisable if enabled, OnDestroy if it was ever awoken; its coroutines and Invoke timers end.
        static void Kill(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.destroyed)
            {
                mb.StopAllCoroutines();
                invokes.RemoveAll(call => ReferenceEquals(call.owner, mb));
                if (mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
            }
            c.destroyed = true;
        }

        // ---- scenes

        internal static void Clear(bool sendOnDestroy)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (sendOnDestroy)
                    {
                        Kill(c);
                    }
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            objects.Clear();
            foreach (Coroutine co in coroutines)
            {
                co.done = true;
            }
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            pendingLevel = null;
        }

        internal static void LoadScene(string name)
        {
            Action build;
            // Scenes here are builder actions registered in scenes, not scene files; an unknown
            // name logs the error Unity gives for a level missing from the build settings.
            if (!scenes.TryGetValue(name, out build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            Clear(true);
            Application.loadedLevelName = name;
            suspend++;
            try
            {
                build();
            }
            finally
            {
                suspend--;
            }
            foreach (GameObject go in objects.ToArray())
            {
                Refresh(go, false);
            }
        }

        // ---- the frame

        internal static void Step(float deltaTime)
        {
            // Unlike Unity's frame, this loop sends no FixedUpdate, OnGUI, physics or rendering
            // messages; it handles only Start, Update, coroutines, Invoke timers, LateUpdate,
            // deferred destroys and a pending scene load, in that order.
            frame++;
            Time.deltaTime = deltaTime * Time.timeScale;
            time += Time.deltaTime;
            Time.time = (float)time;

            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        scripts.Add(mb);
                    }
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.live && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    IEnumerator routine = Call(mb, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(mb, routine, null);
                    }
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.live && mb.started && !mb.destroyed)
                {
                    Call(mb, "Update");
                }
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && co.waitingOn == null && frame >= co.resumeFrame && time + Epsilon >= co.resumeTime)
                {
                    Advance(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (frame > call.frame && time + Epsilon >= call.due && invokes.Remove(call) && !call.owner.destroyed)
                {
                    if (Methods(call.owner.GetType(), call.methodName).Length == 0)
                    {
                        Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.methodName + " couldn't be called.");
                    }
                    Call(call.owner, call.methodName);
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb.live && mb.started && !mb.destroyed)
                {
                    Call(mb, "LateUpdate");
                }
            }
            foreach (PendingDestroy pending in pendingDestroys.ToArray())
            {
                if (time + Epsilon >= pending.due)
                {
                    pendingDestroys.Remove(pending);
                    DestroyNow(pending.target);
                }
            }
            if (pendingLevel != null)
            {
                string level = pendingLevel;
                pendingLevel = null;
                LoadScene(level);
            }
            Input.EndFrame();
        }
    }
}
