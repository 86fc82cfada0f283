// Stand-in for Unity's Object.Instantiate copying (Unity engine, not available here).
// A GameObject (or a component's GameObject) is copied with its children and every component; the scripts'
// fields are copied by reflection, and a reference into the original hierarchy is pointed at the matching copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object Keep = new object();   // "leave the copy's own value"

        internal static Object Clone(Object original)
        {
            if (!Object.Alive(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Component component = original as Component;
            GameObject source = component != null ? component.go : original as GameObject;
            if (source != null)
            {
                List<Component> originals = new List<Component>();
                GameObject copy;
                Engine.suspend++;
                try
                {
                    copy = CopyTree(source, null, map, originals);
                    copy.name = source.name + "(Clone)";
                    copy.transform.localPosition = source.transform.position;
                    copy.transform.localScale = source.transform.lossyScale;
                    foreach (Component c in originals)
                    {
                        CopyFields(c, map[c], map);
                    }
                }
                finally
                {
                    Engine.suspend--;
                }
                Engine.Refresh(copy, true);
                return (Object)map[original];
            }
            ScriptableObject so = original as ScriptableObject;
            if (so == null)
            {
                // Unity can also copy materials, textures and other assets; this stub throws for
                // anything that is not a GameObject, a component or a ScriptableObject.
                throw new NotSupportedException("Instantiate of " + original.GetType().Name + " is not supported by the stand-in.");
            }
            ScriptableObject soCopy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
            map[so] = soCopy;
            CopyFields(so, soCopy, map);
            soCopy.name = so.name + "(Clone)";
            soCopy.hideFlags = so.hideFlags;
            Engine.Begin(soCopy);
            return soCopy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> originals)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.hideFlags = source.hideFlags;
            copy.selfActive = source.selfActive;
            copy.transform.SetParentLocal(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
                originals.Add(c);
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)made).enabledFlag = b.enabledFlag;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.go, copy.transform, map, originals);
            }
            return copy;
        }

        // Every instance field of the class chain above the engine's own base classes.
        static void CopyFields(object source, object copy, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field except readonly and [NonSerialized] ones is copied
                    // here, private ones included, while Unity copies only serialized fields
                    // (public or [SerializeField]).
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    object value = CopyValue(f.GetValue(source), map);
                    if (value != Keep)
                    {
                        f.SetValue(copy, value);
                    }
                }
            }
        }

        static object Element(object value, Dictionary<object, object> map)
        {
            object copy = CopyValue(value, map);
            return copy == Keep ? value : copy;
        }

        // Object references are redirected through map; arrays, List<T>, Dictionary and [Serializable] game classes
        // are copied; delegates, coroutines and enumerators are not copied (the copy keeps its own); others are shared.
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (value is Delegate || value is YieldInstruction || value is IEnumerator)
            {
                return Keep;
            }
            Type type = value.GetType();
            Array array = value as Array;
            if (array != null)
            {
                if (array.Rank != 1 || type.GetElementType().IsValueType)
                {
                    return array.Clone();
                }
                Array newArray = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    newArray.SetValue(Element(array.GetValue(i), map), i);
                }
                return newArray;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    list.Add(Element(item, map));
                }
                return list;
            }
            // Unity's serializer does not copy dictionaries, so there the copy keeps its own,
            // while here every entry is copied.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                IDictionary dictionary = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    dictionary[Element(entry.Key, map)] = Element(entry.Value, map);
                }
                return dictionary;
            }
            // Here one [Serializable] instance reached from two fields becomes one shared copy,
            // while Unity's serializer gives each field its own copy.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.FullName.StartsWith("System."))
            {
                if (map.TryGetValue(value, out mapped))
                {
                    return mapped;
                }
                object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(type, true)
                    : RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                CopyFields(value, copy, map);
                return copy;
            }
            // Unity would leave such a non-serialized field at the copy's own value instead of
            // sharing the original's object.
            return value;
        }
    }
}
