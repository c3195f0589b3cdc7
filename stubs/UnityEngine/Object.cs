// Stand-in for the Unity engine: the base of every engine object, with cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;

        [NonSerialized] internal readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;
        string m_Name = "";

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        /// <summary>
        /// Compares references only, so a destroyed object is not Equals to null here, even though
        /// == says it is; Unity's Equals treats a destroyed object as null too.
        /// </summary>
        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return id; }

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be cloned by this overload: for a component, source is null
            // and the next line throws, whereas Unity clones the component's whole object and
            // returns the copied component.
            GameObject source = original as GameObject;
            return Clone(source, source.transform.position, source.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone((GameObject)original, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0); }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj != null)
            {
                Engine.ScheduleDestroy(obj, Time.time + t);
            }
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static Object FindObjectOfType(Type type) { return Engine.FindObjectOfType(type); }

        static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<GameObject, bool>> activeStates = new List<KeyValuePair<GameObject, bool>>();
            GameObject copy = CloneTree(original, map, activeStates);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (KeyValuePair<GameObject, bool> state in activeStates)
            {
                state.Key.m_Active = state.Value;
            }
            Engine.ActivationChanged(copy, false);
            return copy;
        }

        // Built inactive, so no message reaches a half-made copy.
        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, bool>> activeStates)
        {
            GameObject copy = new GameObject(source.name);
            copy.m_Active = false;
            activeStates.Add(new KeyValuePair<GameObject, bool>(copy, source.activeSelf));
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component component in source.components)
            {
                if (!(component is Transform))
                {
                    Component c = (Component)Activator.CreateInstance(component.GetType(), true);
                    c.m_GameObject = copy;
                    copy.components.Add(c);
                    map[component] = c;
                }
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, activeStates);
                childCopy.transform.Attach(copy.transform);
            }
            return copy;
        }

        // The engine's own components keep all their state; a script keeps its public fields.
        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType) || (!engineType && !f.IsPublic))
                    {
                        continue;
                    }
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if ((object)o != null)
            {
                Object c;
                return map.TryGetValue(o, out c) ? c : o;
            }
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(Remap(array.GetValue(i), map), i);
                }
                return array;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(Remap(item, map));
                }
                return list;
            }
            // Any other reference, such as an instance of a plain class, ends up shared by the
            // original and the copy; Unity gives the copy its own instance of a serializable
            // class.
            return value;
        }
    }
}
