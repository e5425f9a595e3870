// Stand-in for the Unity engine: UnityEngine.Object, Instantiate (tree cloning), Destroy, plain assets, SerializeField.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Destroyed objects compare equal to null, and Instantiate builds a fresh tree of new
    /// components, then copies fields by reflection, re-pointing references into the source tree at
    /// their clones.
    /// </summary>
    public class Object
    {
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] private string m_Name;

        public virtual string name { get { return m_Name; } set { m_Name = value; } }

        public override string ToString() => m_Destroyed ? "null" : name + " (" + GetType().FullName + ")";

        // A destroyed object compares equal to null, like in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.m_Destroyed;
            bool yNull = (object)y == null || y.m_Destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object o) => o != null;

        public static GameObject Instantiate(GameObject original) => Clone(original, null);

        public static GameObject Instantiate(GameObject original, Transform parent) => Clone(original, parent);

        static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(original, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields(pair.Key, pair.Value, map);

            Transform src = original.transform, dst = root.transform;
            if (parent != null)
                dst.AttachRaw(parent);
            else
            {
                dst.m_LocalPosition = src.position;
                dst.m_LocalRotation = src.rotation;
                dst.m_LocalScale = src.lossyScale;
            }
            if (parent == null || parent.gameObject.m_InScene)
                EngineLoop.EnterScene(root);
            return root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.layer = src.layer;
            map[src] = go;
            Transform st = src.transform, dt = go.transform;
            map[st] = dt;
            dt.m_LocalPosition = st.m_LocalPosition;
            dt.m_LocalRotation = st.m_LocalRotation;
            dt.m_LocalScale = st.m_LocalScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform)
                    continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = go;
                go.m_Components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
                CloneTree(child.gameObject, map).transform.AttachRaw(dt);
            return go;
        }

        // Copies the instance fields (not [NonSerialized], delegates or UnityEvents), re-pointing references into
        // the cloned tree at their clones.
        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity copies only public or [SerializeField] fields, but here private fields
                    // are copied too, and UnityEvent fields are skipped where Unity copies their
                    // inspector-set listeners.
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                        continue;
                    object value;
                    if (TryRemap(f.GetValue(src), map, out value))
                        f.SetValue(dst, value);
                }
            }
        }

        // False for other reference types: the clone keeps its own new value.
        static bool TryRemap(object v, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v == null || v is string || v.GetType().IsValueType)
                return true;
            object done;
            if (map.TryGetValue(v, out done))
            {
                result = done;
                return true;
            }
            if (v is Object)
                return true;
            Type t = v.GetType();
            if (t.IsArray)
            {
                var a = (Array)v;
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    na.SetValue(TryRemap(a.GetValue(i), map, out e) ? e : a.GetValue(i), i);
                }
                result = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object item in (IList)v)
                {
                    object e;
                    nl.Add(TryRemap(item, map, out e) ? e : item);
                }
                result = nl;
                return true;
            }
            // Unity copies a [Serializable] class field by value instead.
            return false;
        }

        // Destroyed at the end of the current frame (EngineLoop.Step).
        public static void Destroy(Object obj)
        {
            if ((object)obj != null && !obj.m_Destroyed)
                EngineLoop.ScheduleDestroy(obj);
        }

        /// <summary>
        /// Does nothing here, while Unity keeps the object alive when a new scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class ScriptableObject : Object { }

    // Art is absent: a sprite is a blank placeholder with a name.
    public class Sprite : Object { }

    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; }
    }

    /// <summary>
    /// Has no effect here, since cloning copies private fields with or without it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
