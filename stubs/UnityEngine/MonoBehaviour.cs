// Stand-in for UnityEngine.MonoBehaviour and UnityEngine.ScriptableObject (Unity engine, not available here).
// Messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are found by reflection, any access.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        // Calls the named method (no parameter, or one taking value) and runs the IEnumerator it returns.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            IEnumerator routine = Engine.SendTo(this, methodName, value != null, value) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        // Stops the coroutines started by that name.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (co.methodName == methodName)
                {
                    Engine.Stop(co);
                }
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in routines.ToArray())
            {
                if (ReferenceEquals(co.routine, routine))
                {
                    Engine.Stop(co);
                }
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Engine.Stop(routine);
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in routines.ToArray())
            {
                Engine.Stop(co);
            }
        }

        // Calls the method (no parameter) after time seconds of scaled time.
        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add(new Engine.InvokeCall { owner = this, methodName = methodName, due = Engine.time + time, frame = Engine.frame });
        }

        public bool IsInvoking()
        {
            return Engine.invokes.Exists(call => call.owner == this);
        }

        public bool IsInvoking(string methodName)
        {
            return Engine.invokes.Exists(call => call.owner == this && call.methodName == methodName);
        }
    }

    public class ScriptableObject : Object
    {
        internal bool live;

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        // Awake and OnEnable run on the new instance.
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.Begin(so);
            return so;
        }
    }
}
