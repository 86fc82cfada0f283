// Stand-in for UnityEngine.Object, HideFlags, HideInInspector and RequireComponent (Unity engine, not available here).
// A destroyed object compares equal to null, as in Unity.
using System;

namespace UnityEngine
{
    public enum HideFlags
    {
        /// <summary>
        /// Only None is defined in this stub; Unity's HideFlags also has values such as
        /// HideInHierarchy and DontSave.
        /// </summary>
        None = 0
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;

        /// <summary>
        /// Only the one-type constructor exists in this stub; Unity's RequireComponent also takes
        /// two or three types, kept in m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    public class Object
    {
        static int lastInstanceId;

        readonly int instanceId = ++lastInstanceId;
        string objectName = "";
        internal bool destroyed;

        // A component's name is its GameObject's.
        public string name
        {
            get { return NameOwner.objectName; }
            set { NameOwner.objectName = value; }
        }

        Object NameOwner
        {
            get
            {
                Component c = this as Component;
                return c != null && (object)c.go != null ? c.go : this;
            }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID()
        {
            return instanceId;
        }

        public override string ToString()
        {
            return destroyed ? "null" : name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if ((object)o == null && other != null)
            {
                return false;
            }
            return Same(this, o);
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        internal static bool Alive(Object o)
        {
            return (object)o != null && !o.destroyed;
        }

        static bool Same(Object x, Object y)
        {
            if ((object)x == null)
            {
                return !Alive(y);
            }
            if ((object)y == null)
            {
                return !Alive(x);
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator ==(Object x, Object y)
        {
            return Same(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !Same(x, y);
        }

        public static implicit operator bool(Object exists)
        {
            return Alive(exists);
        }

        // A GameObject or component brings its whole hierarchy; references inside the copy point at the copy's parts.
        public static Object Instantiate(Object original)
        {
            return Cloner.Clone(original);
        }

        // At the end of the frame (or t seconds of scaled time later).
        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (Alive(obj))
            {
                Engine.pendingDestroys.Add(new Engine.PendingDestroy { target = obj, due = Engine.time + t });
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        // The first such component (or GameObject) on an active GameObject.
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    return go;
                }
                Component c = go.GetComponent(type);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }
    }
}
