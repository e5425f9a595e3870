// Stand-in for the Unity engine (part 7): Resources.Load of JSON prefabs (.prefab), assets (.asset) and text (.txt/.bytes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Files live in &lt;root&gt;/Resources/&lt;path&gt;.(prefab|asset|txt|bytes). A prefab loads as a template GameObject
    /// that is not in the scene (no lifecycle until instantiated). Loaded objects are cached per file until
    /// EngineLoop.Reset or a new root. A missing file (and any sprite or audio) gives null.
    /// </summary>
    public static class Resources
    {
        static string s_Root;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        /// <summary>The folder that holds "Resources". Default: env GAME_RESOURCES_DIR, else the first folder
        /// holding Resources/Table walking up from the app's folder, then from the current directory.</summary>
        public static string root
        {
            get { return s_Root ?? (s_Root = FindRoot()); }
            set { s_Root = value; ClearCache(); }
        }

        static string FindRoot()
        {
            string env = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR");
            if (!string.IsNullOrEmpty(env))
                return env;
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "Resources", "Table")))
                        return dir.FullName;
            }
            return Directory.GetCurrentDirectory();
        }

        internal static void ClearCache() => s_Cache.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            string basePath = Path.Combine(root, "Resources", path);
            string[] exts = type == typeof(Object) ? new[] { ".prefab", ".asset", ".txt", ".bytes" }
                : type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? new[] { ".prefab" }
                : type == typeof(TextAsset) ? new[] { ".txt", ".bytes" }
                : typeof(ScriptableObject).IsAssignableFrom(type) ? new[] { ".asset" }
                : new string[0];
            foreach (string ext in exts)
            {
                string file = basePath + ext;
                if (!File.Exists(file))
                    continue;
                Object obj;
                if (!s_Cache.TryGetValue(file, out obj) || obj == null)
                {
                    try
                    {
                        obj = ext == ".prefab" ? LoadPrefab(file) : ext == ".asset" ? (Object)LoadAsset(file) : LoadText(file);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Resources.Load " + file + ": " + e.Message);
                        return null;
                    }
                    s_Cache[file] = obj;
                }
                if (obj is GameObject && typeof(Component).IsAssignableFrom(type))
                    return ((GameObject)obj).GetComponent(type);
                return type.IsInstanceOfType(obj) ? obj : null;
            }
            return null;
        }

        static TextAsset LoadText(string file) => new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileNameWithoutExtension(file) };

        static JsonDocument Parse(string file)
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            return JsonDocument.Parse(File.ReadAllText(file), options);
        }

        static ScriptableObject LoadAsset(string file)
        {
            using (JsonDocument doc = Parse(file))
            {
                JsonElement e = doc.RootElement;
                Type t = FindType(e.GetProperty("type").GetString());
                if (t == null || !typeof(ScriptableObject).IsAssignableFrom(t))
                    throw new Exception("no ScriptableObject type " + e.GetProperty("type").GetString());
                ScriptableObject so = ScriptableObject.CreateInstance(t);
                so.name = Path.GetFileNameWithoutExtension(file);
                JsonElement fields;
                if (e.TryGetProperty("fields", out fields))
                    ApplyFields(so, fields, null);
                return so;
            }
        }

        static GameObject LoadPrefab(string file)
        {
            using (JsonDocument doc = Parse(file))
            {
                var pending = new List<KeyValuePair<Component, JsonElement>>();
                GameObject rootGo = Build(doc.RootElement, null, pending, Path.GetFileNameWithoutExtension(file));
                foreach (var p in pending)
                    ApplyFields(p.Key, p.Value, rootGo);
                return rootGo;
            }
        }

        static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> pending, string defaultName)
        {
            JsonElement v;
            var go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName ?? "GameObject", false);
            go.m_ActiveSelf = !e.TryGetProperty("active", out v) || v.GetBoolean();
            go.layer = e.TryGetProperty("layer", out v) ? v.GetInt32() : 0;
            if ((object)parent != null)
                go.transform.AttachRaw(parent);
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement ce in v.EnumerateArray())
                {
                    string typeName = ce.GetProperty("type").GetString();
                    Type t = FindType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t))
                    {
                        Debug.LogError("Prefab " + go.name + ": unknown component type " + typeName);
                        continue;
                    }
                    Component c = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AddComponent(t);
                    JsonElement fields;
                    if (ce.TryGetProperty("fields", out fields))
                        pending.Add(new KeyValuePair<Component, JsonElement>(c, fields));
                }
            }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray())
                    Build(child, go.transform, pending, null);
            return go;
        }

        /// <summary>Component type by full name, searched in every loaded assembly.</summary>
        internal static Type FindType(string fullName)
        {
            Type t;
            if (!s_Types.TryGetValue(fullName, out t))
            {
                t = Type.GetType(fullName);
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                    t = t ?? asm.GetType(fullName);
                s_Types[fullName] = t;
            }
            return t;
        }

        static void ApplyFields(object target, JsonElement fields, GameObject rootGo)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                try
                {
                    if (!SetMember(target, p.Name, p.Value, rootGo))
                        Debug.LogWarning("Prefab: no field " + p.Name + " on " + target.GetType().FullName);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Prefab: field " + p.Name + " on " + target.GetType().FullName + ": " + e.Message);
                }
            }
        }

        /// <summary>A field (public or private, base types too) by name, else a settable property.</summary>
        static bool SetMember(object target, string name, JsonElement value, GameObject rootGo)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    f.SetValue(target, Convert(value, f.FieldType, rootGo));
                    return true;
                }
            }
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.GetSetMethod(true) != null && p.GetIndexParameters().Length == 0)
                {
                    p.SetValue(target, Convert(value, p.PropertyType, rootGo));
                    return true;
                }
            }
            return false;
        }

        static object Convert(JsonElement v, Type t, GameObject rootGo)
        {
            if (v.ValueKind == JsonValueKind.Null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool))
                return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (v.ValueKind == JsonValueKind.String)
                    return System.Convert.ChangeType(double.Parse(v.GetString(), CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                long l;
                return System.Convert.ChangeType(v.TryGetInt64(out l) ? (object)l : v.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Quaternion))
            {
                var f = new List<float>();
                foreach (JsonElement n in v.EnumerateArray())
                    f.Add(n.GetSingle());
                while (f.Count < 4)
                    f.Add(f.Count == 3 && t == typeof(Color) ? 1f : 0f);
                if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
                if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
                if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
                if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f[3]);
                return v.GetArrayLength() == 4 ? new Quaternion(f[0], f[1], f[2], f[3]) : Quaternion.Euler(f[0], f[1], f[2]);
            }
            if (v.ValueKind == JsonValueKind.String && (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t.IsInterface))
            {
                Transform found = (object)rootGo == null ? null : v.GetString() == "" ? rootGo.transform : rootGo.transform.Find(v.GetString());
                if ((object)found == null)
                {
                    Debug.LogWarning("Prefab " + ((object)rootGo == null ? "" : rootGo.name) + ": no object at path '" + v.GetString() + "'");
                    return null;
                }
                if (t == typeof(GameObject))
                    return found.gameObject;
                object c = found.gameObject.GetComponent(t);
                if (c == null)
                    Debug.LogWarning("Prefab " + rootGo.name + ": no " + t.Name + " at path '" + v.GetString() + "'");
                return c;
            }
            if (t == typeof(Sprite))
                return new Sprite { name = v.GetString() };
            if (typeof(Object).IsAssignableFrom(t))
                return Load(v.GetString(), t);
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                Array arr = Array.CreateInstance(et, v.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in v.EnumerateArray())
                    arr.SetValue(Convert(item, et, rootGo), i++);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in v.EnumerateArray())
                    list.Add(Convert(item, t.GetGenericArguments()[0], rootGo));
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object o = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                ApplyFields(o, v, rootGo);
                return o;
            }
            throw new Exception("cannot read " + v.GetRawText() + " as " + t.Name);
        }
    }
}
